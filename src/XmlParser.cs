/*
 * Converts nested string-keyed dictionaries and lists to and from a bracketed text form. The text
 * can come from a Resources asset or a file path, can be written to a file, and can be passed
 * through D3Encoding as a whole. Depth is marked by repeating "#", so the parser reads
 * "{a:1,b:#{c:2,#d:3}#}" as a dictionary whose key b holds a nested dictionary. Parsing strips the
 * outer brackets, and getStringList splits the rest at top-level commas. Each piece then becomes a
 * nested dictionary, list or basic value, parsed with one more "#" of delimiter. A single shared
 * instance lives on a GameObject that survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  //For Hashing Famework
using System.Linq;
using System.IO;    //For StreamReader

public partial class XmlParser : MonoBehaviour
{
    /// <summary>
    /// Each nesting level adds one copy of this to the delimiter. The delimiter prefixes an inner
    /// container's opening bracket, follows its closing bracket and follows every comma inside it.
    /// </summary>
    private const string nestedDelimiter = "#";

	static XmlParser s_globalRef = null;
	
    /**
     * Provides global reference to the XmlParser.
     */	
	public static XmlParser SharedInstance()
    {
		// AddComponent runs Awake at once, so the new component is stored in s_globalRef there as
		// well as by the assignment below.
		if(s_globalRef == null)
        {
			GameObject parserObject = new GameObject("XmlParser");
            s_globalRef = parserObject.AddComponent<XmlParser>();
		}
		return s_globalRef;
	}
	
	void Awake()
    {
		// A later-awakened XmlParser replaces the shared reference.
		s_globalRef = this;       
        // Keeps the parser alive across scene loads, so the shared reference stays usable.
        DontDestroyOnLoad(gameObject);

    }
	
	void OnDestroy()
    {
		
	}

    public bool loadFromResourceFolder(string filePath, ref Dictionary<string, object> outputHash, bool needsEncryption = false)
    {
        // Only the bare file name is used, so "Some/Dir/Locations.txt" loads the asset named
        // "Locations". If Resources.Load finds nothing, the method returns false and outputHash
        // keeps its prior value.
        string fileName = Path.GetFileNameWithoutExtension(filePath);
        TextAsset file = Resources.Load(fileName) as TextAsset;

        if (file != null)
        {
            if (!needsEncryption)
            {
                outputHash = getDictionaryFromString(file.text);
            }
            else
            {
                // The whole asset text is decrypted before parsing, so the asset must hold the
                // encrypted form of the entire document.
                string outputDecryptedText = D3Encoding.Decrypt(file.text);
                outputHash = getDictionaryFromString(outputDecryptedText);
            }

            return true;
        }

        return false;
    }

    public bool loadFromPathFromNonResourceFolder(string path, ref Dictionary<string, object> outputHash, bool needsEncryption = false)
    {
        // A missing file returns false and leaves outputHash unchanged; an existing file returns
        // true after parsing.
        if (File.Exists(path) == false)
        {
            return false;
        }

        StreamReader streamReader = new StreamReader(path);
        string outputText = string.Empty;

        if (needsEncryption)
        {
            string encryptedText = streamReader.ReadToEnd();
            outputText = D3Encoding.Decrypt(encryptedText);
        }
        else
        {
            outputText = streamReader.ReadToEnd();
        }
        streamReader.Close();

        outputHash = getDictionaryFromString(outputText);
        return true;
    }

    public void writeToDisk(string path, Dictionary<string, object> contentToWrite, bool needsEncryption = false)
    {
        string outputContent = string.Empty;
        // When set, the serialised text is encrypted with D3Encoding.Encrypt, the counterpart of
        // the Decrypt used by both loaders. The target file is overwritten, not appended to.
        if (needsEncryption)
        {
            string objectAsString = getStringFromObject(contentToWrite);
            outputContent = D3Encoding.Encrypt(objectAsString);
        }
        else
        {
            outputContent = getStringFromObject(contentToWrite);
        }

        // Create a stream to write to the file
        StreamWriter writer = new StreamWriter(path, false, System.Text.Encoding.UTF8);

        // Write out the contents
        writer.Write(outputContent);

        // Close the writer
        writer.Close();
    }

	/// <summary>
	/// Casts every key and value of the Hashtable, so an entry not of type K or V makes the cast
	/// throw InvalidCastException.
	/// </summary>
	private Dictionary<K, V> hashtableToDictionary<K, V>(Hashtable table)
    {
		return table
			.Cast<DictionaryEntry>()
			.ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value);
	}

    /// <summary>
    /// Elements are joined by "," plus the delimiter and serialised one level deeper. A two-item
    /// list at delimiter "#" therefore reads "#[x,#y]#", where x and y are the items' texts.
    /// </summary>
    private string getStringFromList(List<object> input, string delimiter = "")
    {
        string strOutput = delimiter + "[";

        int listCount = input.Count;
        string newDelimiter = "," + delimiter;

        for (int i = 0; i < listCount; i++)
        {
            object listValue = input[i];
            strOutput += getStringFromObject(listValue, delimiter + nestedDelimiter);

            if (i < listCount - 1)
            {
                strOutput += newDelimiter;
            }
        }

        strOutput += ("]" + delimiter);
        return strOutput;
    }

    /// <summary>
    /// Pairs are written in the dictionary's enumeration order. Keys must not contain ':', commas
    /// or brackets, because the parser splits each entry at its first colon and getStringList
    /// counts every bracket.
    /// </summary>
    private string getStringFromDictionary(Dictionary<string, object> input, string delimiter = "")
    {
        string strOutput = delimiter + "{";

        int countKeys = input.Keys.Count;
        System.Array allKeys = input.Keys.ToArray();
        string newDelimiter = "," + delimiter;

        for (int i = 0; i < countKeys; i++)
        {
            string strKey = allKeys.GetValue(i) as string;
            object strValue = input[strKey];
            strOutput += strKey + ":";

            strOutput += getStringFromObject(strValue, delimiter + nestedDelimiter);

            if (i < countKeys - 1)
            {
                strOutput += newDelimiter;
            }
        }

        strOutput += ("}" + delimiter);
        return strOutput;
    }

    private List<object> getListFromString(string input, string delimiter)
    {
        List<object> retVal = new List<object>();

        string leftBracket = delimiter + "[";
        string rightBracket = "]" + delimiter;
        // The brackets are removed by length only and are never checked, so the input must already
        // start and end with them.
        string strTemp = input.Substring(leftBracket.Length, input.Length - rightBracket.Length - leftBracket.Length);
        string nestedLeftBracket = delimiter + "{";

        // Only dictionaries are recognised as nested elements; any other piece goes through
        // getBasicDataType. An empty "[]" yields a list holding one empty string, because
        // getStringList always returns at least one piece.
        string[] arrayListCommas = getStringList(strTemp, delimiter);
        foreach (string str in arrayListCommas)
        {
            // For a list at delimiter "#", a dictionary element must begin with "##{".
            int index = str.IndexOf(nestedDelimiter + nestedLeftBracket);
            if (index == 0)
            {
                retVal.Add(getDictionaryFromString(str, delimiter + nestedDelimiter));
            }
            else
            {
                retVal.Add(getBasicDataType(str));
            };
        }

        return retVal;
    }

    /// <summary>
    /// Tries int, then float, then bool, and otherwise keeps the string. So "3" becomes int 3,
    /// "3.5" a float, "True" a bool and "abc" stays a string. The order means integer text never
    /// becomes a float.
    /// </summary>
    private object getBasicDataType(string valu)
    {
        int i = 0;
        float f = 0;
        bool b = false;

        if (int.TryParse(valu, out i) == true)
        {
            return i;
        }
        else if (float.TryParse(valu, out f) == true)
        {
            return f;
        }
        else if (bool.TryParse(valu, out b) == true)
        {
            return b;
        }
        else
        {
            return valu;
        }
    }

    private Dictionary<string, object> getDictionaryFromString(string input, string delimiter = "")
    {
        Dictionary<string, object> retVal = new Dictionary<string, object>();

        string leftBracket = delimiter + "{";
        string rightBracket = "}" + delimiter;
        // Input shorter than both brackets makes Substring throw. "{}" gives an empty dictionary,
        // because its single empty piece has no colon and is skipped.
        string strTemp = input.Substring(leftBracket.Length, input.Length - rightBracket.Length - leftBracket.Length);

        string[] arrayOfOpeningBraces = getStringList(strTemp, delimiter);
        foreach (string str in arrayOfOpeningBraces)
        {
            // Each entry splits at its first colon, so values may contain colons but keys may not.
            int indexOfColon = str.IndexOf(':');
            if (indexOfColon == -1)
            {
                continue;
            }

            string strKey = str.Substring(0, indexOfColon);
            string strValue = str.Substring(indexOfColon + 1);
            // Nested values are recognised by a leading "#" plus this level's bracket. At the top
            // level, "b:#{c:2}#" yields key b and a dictionary parsed with delimiter "#". A
            // repeated key overwrites the earlier value.
            int index = strValue.IndexOf(nestedDelimiter + leftBracket);

            if (index == 0)
            {
                retVal[strKey] = getDictionaryFromString(strValue, delimiter + nestedDelimiter);
            }
            else if (strValue.IndexOf(delimiter + nestedDelimiter + "[") == 0)
            {
                retVal[strKey] = getListFromString(strValue, delimiter + nestedDelimiter);
            }
            else
            {
                retVal[strKey] = getBasicDataType(strValue);
            }
        }

        return retVal;
    }

    /// <summary>
    /// Splits only at commas outside any bracket, tracked by counting every opening bracket against
    /// every closing one.
    /// </summary>
    private string[] getStringList(string input, string delimiter)
    {
        List<string> retVal = new List<string>();
        string strTemp = string.Empty;
        int index = 0, unclosedBraces = 0;
        string newDelimiter = "," + delimiter;
        while (index < input.Length)
        {
            char c = input[index];

            if (c == '[' || c == '{')
            {
                unclosedBraces++;
            }
            else if (c == ']' || c == '}')
            {
                unclosedBraces--;                
            }

            if (c == ',')
            {
                if (unclosedBraces == 0)
                {
                    retVal.Add(strTemp);
                    strTemp = string.Empty;
                    // Skips the whole "," plus delimiter separator, so "c:2,#d:3" with delimiter
                    // "#" splits into "c:2" and "d:3".
                    index += newDelimiter.Length;
                }
                else
                {
                    strTemp += c;
                    index++;
                }
            }
            else
            {
                strTemp += c;
                index++;
            }
        }

        // The final piece is always added, so an empty input returns one empty string.
        retVal.Add(strTemp);
        return retVal.ToArray();
    }
}
