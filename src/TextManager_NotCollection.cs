/*
 * Loads translated strings into a static table shared by all callers. The constructor maps the
 * system language to a short code and sets the default file to "string-" plus that code. The lazy
 * Instance getter creates a host object and loads that file the first time any static member is
 * used. LoadLanguage parses a gettext-style text asset from Resources/Languages into the table,
 * and GetText looks keys up, falling back to the key itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class TextManager_NotCollection : MonoBehaviour
{
	private static TextManager_NotCollection instance;
	private static Hashtable textTable;
	/// <summary>
	/// Overwritten by the constructor; unmatched system languages, Unknown included, fall back to
	/// "en".
	/// </summary>
	public string lang = "en";

	/// <summary>
	/// Last requested language file, set by the constructor and LoadLanguage; Instance loads it
	/// when the host object is created.
	/// </summary>
	static string _filename = string.Empty;

	private TextManager_NotCollection() {
		switch (Application.systemLanguage) {
		case SystemLanguage.Afrikaans:
				lang = "af";
			break;
		case SystemLanguage.Arabic:
				lang = "ar";
			break;
		case SystemLanguage.Basque:
				lang = "eu";
			break;
		case SystemLanguage.Belarusian:
				lang = "by";
			break;
		case SystemLanguage.Bulgarian:
				lang = "bg";
			break;
		case SystemLanguage.Catalan:
				lang = "ca";
			break;
		case SystemLanguage.Chinese:
				lang = "zh";
			break;
		case SystemLanguage.Czech:
				lang = "cz";
			break;
		case SystemLanguage.Danish:
				lang = "da";
			break;
		case SystemLanguage.Dutch:
				lang = "nl";
			break;
		case SystemLanguage.English:
				lang = "en";
			break;
		case SystemLanguage.Estonian:
				lang = "et";
			break;
		case SystemLanguage.Faroese:
				lang = "fo";
			break;
		case SystemLanguage.Finnish:
				lang = "fi";
			break;
		case SystemLanguage.French:
				lang = "fr";
			break;
		case SystemLanguage.German:
				lang = "de";
			break;
		case SystemLanguage.Greek:
				lang = "el";
			break;
		case SystemLanguage.Hebrew:
				lang = "iw";
			break;
		case SystemLanguage.Hungarian:
				lang = "hu";
			break;
		case SystemLanguage.Icelandic:
				lang = "is";
			break;
		case SystemLanguage.Indonesian:
				lang = "id";
			break;
		case SystemLanguage.Italian:
				lang = "it";
			break;
		case SystemLanguage.Japanese:
				lang = "ja";
			break;
		case SystemLanguage.Korean:
				lang = "ko";
			break;
		case SystemLanguage.Latvian:
				lang = "lv";
			break;
		case SystemLanguage.Lithuanian:
				lang = "lt";
			break;
		case SystemLanguage.Norwegian:
				lang = "no";
			break;
		case SystemLanguage.Polish:
				lang = "pl";
			break;
		case SystemLanguage.Portuguese:
				lang = "pt";
			break;
		case SystemLanguage.Romanian:
				lang = "ro";
			break;
		case SystemLanguage.Russian:
				lang = "ru";
			break;
		case SystemLanguage.SerboCroatian:
				lang = "hr";
			break;
		case SystemLanguage.Slovak:
				lang = "sk";
			break;
		case SystemLanguage.Slovenian:
				lang = "sl";
			break;
		case SystemLanguage.Spanish:
				lang = "es";
			break;
		case SystemLanguage.Swedish:
				lang = "sv";
			break;
		case SystemLanguage.Thai:
				lang = "th";
			break;
		case SystemLanguage.Turkish:
				lang = "tr";
			break;
		case SystemLanguage.Ukrainian:
				lang = "uk";
			break;
		case SystemLanguage.Unknown:
				lang = "en";
			break;
		case SystemLanguage.Vietnamese:
				lang = "vi";
			break;
		case SystemLanguage.ChineseSimplified:
				lang = "zhcn";
			break;
		case SystemLanguage.ChineseTraditional:
				lang = "zhtw";
			break;
		default:
				lang = "en";
			break;
		}

		// Example: French gives "string-fr", later loaded from Resources/Languages/string-fr.
		_filename = "string-" + lang;
	}

	private static TextManager_NotCollection Instance
	{
		get {
			if (instance == null) {
				GameObject go = new GameObject ("Default TextManager");
				instance = go.AddComponent (typeof(TextManager_NotCollection)) as TextManager_NotCollection;
				if (_filename != string.Empty) {
					LoadLanguage (_filename);
				}
			}
			return instance;
		}
	}
	
	public static TextManager_NotCollection GetInstance () {
		return Instance;
	}
	
	public static string GetLang () {
		return Instance.lang;
	}

	public static bool LoadLanguage( string filename  ) {

		_filename = filename;

		// On the first call this creates the instance, whose constructor resets _filename to the
		// system-language file and whose getter loads it; this call then clears the table and
		// loads the requested file, so the requested one ends up in the table.
		GetInstance ();
		
		// A null filename empties the table, so GetText then returns every key unchanged.
		if( filename == null ){
			textTable = null;
			return false;
		}
		
		string relativePath = "Languages/" + filename;

		TextAsset asset = (TextAsset)Resources.Load(relativePath,typeof(TextAsset));

		if( asset == null ){
			Debug.LogError( "[TextManager] "+relativePath+" file not found." );
			return false;
		}
		
		if( textTable == null ){
			textTable = new Hashtable();
		}
		
		// Each load replaces all entries rather than merging.
		textTable.Clear();
		
		StringReader reader = new StringReader(asset.text);
		
		string id = null;
		string val = null;
		
		string text;
		bool multiline=false;
		while( (text = reader.ReadLine()) != null ){
			
			// Continuation lines of a multiline msgstr keep their spaces; all other lines are
			// trimmed.
			if (!multiline)
				text = text.Trim();
			
			if( text.StartsWith("msgid \"") ){
				// Drops the 7-character prefix (msgid, a space and the opening quote) and the
				// closing quote, so msgid "Play" gives Play.
				id = text.Substring(7, text.Length - 8);
			}else if( text.StartsWith("msgstr \"")){
				// A line ending in an unescaped quote closes the value here. Otherwise later lines
				// are appended with no separator until one ends in an unescaped quote, which is
				// dropped.
				if (text.EndsWith ("\"") && !text.EndsWith("\\\""))
				{
					val = text.Substring(8, text.Length - 9);
					multiline=false;
				}
				else
				{
					val = text.Substring(8, text.Length - 8);
					multiline=true;
				}
			}else if (multiline)
			{
				if (text.EndsWith("\"") && !text.EndsWith("\\\""))
				{
					val = val + text.Substring(0, text.Length - 1);
					multiline=false;
				}
				else
				{
					val = val + text.Substring(0, text.Length);
					multiline=true;
				}
			}
			else if( id != null && val != null){
				// An entry is stored only when a later line that is neither msgid, msgstr nor a
				// continuation arrives, such as a blank or comment line, so entries must be
				// separated by one. Hashtable.Add throws on a repeated msgid.
				multiline=false;
				textTable.Add( id, val );
				val = null;
				id = null;
			}
			
		}
		// The last entry has no line after it when the file ends on its msgstr.
		if( id != null && val != null){
			textTable.Add( id, val );
		}
		
		reader.Close();
		
		return true;
	}
	
	/// <summary>
	/// Real newlines in the key become the two characters backslash-n to match the escaped form
	/// stored from the file, and are turned back into newlines in a found value. A missing key,
	/// missing table or empty translation returns the key still in escaped form.
	/// </summary>
	public static string GetText(string key){
		
		key = key.Replace ("\n", "\\n");
		
		GetInstance();
		
		if( key != null && textTable != null && textTable.ContainsKey(key) ){
			string value = (string)textTable[key];
			if( value.Length > 0 ) {
				key = value.Replace("\\n","\n");
			}
		}
		
		return key;
	}




}
