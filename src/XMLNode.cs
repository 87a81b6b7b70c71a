/*
 * Parsed XML held as nested hashtables whose values are strings, nodes or node lists. Lookups take
 * paths of segments separated by '>', where the segment after a list is a numeric index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class XMLNode : Hashtable
{
    public XMLNode()
    {
    }

    public XMLNodeList GetNodeList(string path)
    {
        object x = GetObject(path);
        return x as XMLNodeList;
    }

    public XMLNode GetNode(string path)
    {
        object x = GetObject(path);
        return x as XMLNode;
    }

    public string GetValue(string path)
    {
        object x = GetObject(path);
        return x as string;
    }

    /// <summary>
    /// A segment that names a list makes the next segment an index, and any value that is not a
    /// list is returned at once. For example, "a&gt;0&gt;b" reads list a, then item 0, then key b.
    /// </summary>
    private object GetObject(string path)
    {
        string[] pathArray = path.Split('>');

        XMLNode curNode = this;
        XMLNodeList arr = null;
        bool inArray = false;

        for (int i = 0; i < pathArray.Length; i++)
        {
            if (inArray)
            {
                curNode = (XMLNode)arr[Convert.ToInt32(pathArray[i])];
                inArray = false;
            }
            else
            {
                object x = curNode[pathArray[i]];

                if (x is ArrayList)
                {
                    // Lists stored in nodes must be XMLNodeList instances, because this cast
                    // throws for a plain ArrayList.
                    arr = (XMLNodeList)(x as ArrayList);
                    inArray = true;
                }
                else
                {
                    return x;
                }
            }
        }

        if (inArray)
            return arr;
        else
            return curNode;
    }
}

public class XMLNodeList : ArrayList
{
    public XMLNodeList()
    {
    }

    /// <summary>
    /// Returns the last item and then deletes it with Remove, which matches the first equal entry;
    /// an empty list throws at index -1.
    /// </summary>
    public XMLNode Pop()
    {
        XMLNode rtn = null;

        rtn = (XMLNode)this[this.Count - 1];

        this.Remove(rtn);

        return rtn;
    }

    /// <summary>
    /// Returns the new count, which is 3 after pushing onto two items.
    /// </summary>
    public int Push(XMLNode item)
    {
        this.Add(item);

        return this.Count;
    }
}
