/*
 * Serializes a list of Node objects into a JSON array for a client tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Cysafen.Knight.Entity;
using System.Collections;

public class JsonOper
{
    public JsonOper()
    { 
        
    }
    public StringBuilder ArrayListJson(IList<Node> arr)
    {
        StringBuilder sb = new StringBuilder();
        // An empty list yields null rather than "[]", so callers must check for null before
        // writing the result.
        if (arr.Count > 0)
        {
            sb.Append("[");
            for (int i = 0; i < arr.Count; i++)
            {
                // Each node becomes {"id":"…","text":"…","leaf":false}, with id and text escaped
                // so that quotes and backslashes keep the JSON valid.
                sb.Append("{\"");
                sb.Append("id");
                sb.Append("\":\"");
                sb.Append(HttpUtility.JavaScriptStringEncode(arr[i].Id));
                sb.Append("\"");
                sb.Append(",");
                sb.Append("\"");
                sb.Append("text");
                sb.Append("\":\"");
                sb.Append(HttpUtility.JavaScriptStringEncode(arr[i].Text));
                sb.Append("\",\"leaf\":");
                sb.Append("false");
                sb.Append("}");
                sb.Append(",");

            }
            // Drops the comma after the last object; two nodes give [{…},{…}].
            sb.Remove(sb.Length - 1, 1);
            sb.Append("]");
        }
        else
        {
            sb = null;
        }
        return sb;
    }
}
