/*
 * The serialising half of XmlParser: turns a value into the bracketed text that the parsing half
 * reads back. Dictionaries and lists are written one "#" deeper by their own writers; any other
 * value is written as its text.
 */
using System.Collections.Generic;

public partial class XmlParser
{
    private string getStringFromObject(object value, string delimiter = "")
    {
        if (value is Dictionary<string, object>)
        {
            return getStringFromDictionary((Dictionary<string, object>)value, delimiter);
        }
        else if (value is List<object>)
        {
            return getStringFromList((List<object>)value, delimiter);
        }
        return value.ToString();
    }
}
