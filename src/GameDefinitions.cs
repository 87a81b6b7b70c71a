/*
 * Plain data classes that XmlSerializer reads and writes: player movement and camera tuning, grid
 * coordinates, and descriptions of spawnable objects with their child parts. Simple values map to
 * XML attributes through XmlAttribute, and vector fields become child elements. Fields marked
 * XmlIgnore stay out of the XML, so they can hold runtime objects such as prefabs and events.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Xml.Serialization;

[Serializable]
public class PlayerDefinition
{

    /// <summary>
    /// The field initializers act as defaults: XmlSerializer creates the object first and then
    /// overwrites only the fields whose attributes appear in the XML.
    /// </summary>
    [XmlAttribute("max_speed")]
    public float maxSpeed = 600;

    [XmlAttribute("acceleration")]
    public float acceleration = 75;

    [XmlAttribute("strafe_acceleration")]
    public float strafeAccel = 475;

    [XmlAttribute("strafe_max_speed")]
    public float maxStrafeSpeed = 400;

    [XmlAttribute("strafe_friction")]
    public float strafeBrakeFriction = 2;

    [XmlAttribute("player_scale")]
    public float playerScale = 1.0f;
    [XmlAttribute("float_height")]
    public float floatHeight = 2.6f;
    [XmlAttribute("speed_increase_per_region")]
    public float speedIncreasePerRegion = .05f;
    public Vector3Serialized cameraOffset = new Vector3Serialized(0f, 3.157f, -15.66234f);
    public Vector3Serialized cameraRotation = new Vector3Serialized(1.64479053f, 0f, 0f);
}
[Serializable]
public class GridPoint
{
    [XmlAttribute("row")]
    public int row;
    [XmlAttribute("col")]
    public int col;

    public GridPoint(int Row, int Col)
    {
        row = Row;
        col = Col;
    }
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create instances, and this one
    /// gives the cell at row 0, column 0.
    /// </summary>
    public GridPoint()
    {
        row = 0; col = 0;
    }
}

[Serializable]
public class SpawnObjectChild
{
    [XmlAttribute("id")]
    public string id="empty";
    public Vector3Serialized localPosition = new Vector3Serialized();
    public Vector3Serialized localRotation = new Vector3Serialized();
    /// <summary>
    /// Scale defaults to (1, 1, 1), so a child entry without a scale keeps its size instead of
    /// collapsing to zero.
    /// </summary>
    public Vector3Serialized localScale=new Vector3Serialized(1f,1f,1f);
    /// <summary>
    /// These fields are marked both XmlIgnore and NonSerialized, so neither XML nor field-based
    /// serialization writes these object references.
    /// </summary>
    [XmlIgnore]
    [NonSerialized]
    public SpawnObjectInfo childLink;
    [XmlIgnore]
    [NonSerialized]
    public GameObject localPrefabInstance;
    /// <summary>
    /// With DefaultValue(0), XmlSerializer leaves out event_delay when the delay is zero. A missing
    /// attribute then leaves the field at 0.
    /// </summary>
    [XmlAttribute("event_delay")]
    [System.ComponentModel.DefaultValue(0f)]
    public float eventDelay;
}
[Serializable]
public class SpawnObjectInfo
{

    [XmlAttribute("id")]
    public string id = System.String.Empty;
    [XmlAttribute("primitive_id")]
    public string primitiveID;
    [XmlAttribute("EventName")]
    public string GameEventName= System.String.Empty;

    public SpawnObjectSerializedInfo primitiveData;
    public MaterialRef material=new MaterialRef("default", null);
    [XmlAttribute("name")]
    public string name;
    [NonSerialized]
    public System.Collections.Generic.List<SpawnObjectChild> childrenSpawnInfos = new System.Collections.Generic.List<SpawnObjectChild>();
    public Vector3Serialized offset = new Vector3Serialized();
    public Vector3Serialized rotation = new Vector3Serialized();
    public Vector3Serialized scale = new Vector3Serialized(1f, 1f, 1f);
    [XmlAttribute("no_collision")]
    public bool noCollision;
    /// <summary>
    /// The same DefaultValue rule applies here: a false value is not written, and reading it back
    /// gives false.
    /// </summary>
    [XmlAttribute("material_overrides_children")]
    [System.ComponentModel.DefaultValue(false)]
    public bool mMaterialOverrideChildren;
    System.Collections.Generic.Dictionary<string, object> configValues;

    [XmlIgnore]
    public GameObject prefab;
    [XmlIgnore]
    public float complexity;
    [XmlIgnore]
    public bool isDynamic;
    [XmlIgnore]
    public bool combineChildren;
    [XmlIgnore]
    public bool bFullyConstructed;
    [NonSerialized]
    [XmlIgnore]
    public bool bRequiresTransformReset;
    [NonSerialized]
    [XmlIgnore]
    public GameEventBase gameEvent;
}
