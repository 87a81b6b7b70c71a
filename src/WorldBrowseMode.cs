/*
 * Which set of worlds a browser lists: built-in, editor, user-made, or default.
 */
using UnityEngine;

public enum WorldBrowseMode
{
    BuiltIn,
    LevelEditor,
    UserWorlds,
    Default
}
