// Stand-in for the Unity JSONObject asset: the parsed-tree fields that FeedUtility.LogJsonObject reads.
using System.Collections.Generic;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;
}
