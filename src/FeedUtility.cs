/*
 * Walks a JSONObject tree depth-first and writes keys and leaf values to the debug log.
 */
using UnityEngine;
using System;

public class FeedUtility : MonoBehaviour
{
    public FeedUtility ()
    {
    }

    public static void LogJsonObject( JSONObject obj ) 
    {
        switch( obj.type ) {
        case JSONObject.Type.OBJECT:
            // For an object, each key is logged just before its value's subtree, since keys[i]
            // pairs with list[i].
            for(int i = 0; i < obj.list.Count; i++){
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                DebugUtility.Log(key);
                LogJsonObject(j);
            }
            break;
        case JSONObject.Type.ARRAY:
            foreach(JSONObject j in obj.list){
                LogJsonObject(j);
            }
            break;
        case JSONObject.Type.STRING:
            DebugUtility.Log(obj.str);
            break;
        // Types not listed in the switch fall through and log nothing.
        case JSONObject.Type.NUMBER:
            DebugUtility.Log(obj.n.ToString());
            break;
        case JSONObject.Type.BOOL:
            DebugUtility.Log(obj.b.ToString());
            break;
        case JSONObject.Type.NULL:
            DebugUtility.Log("NULL");
            break;
        }
    }
}
