/*
 * Keeps save data in a JSON object held in memory and written to saves.sav under
 * Application.persistentDataPath. Init declares the default keys and values. It then either loads
 * the file and adds any key the file lacks, or, when there is no file, builds the defaults and
 * writes them at once. Property setters change only the copy in memory, so callers must call Save
 * to persist a change. The temp capsule and checkpoint values are never written; LevelManager uses
 * them to carry state across a restart or on to the next level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Boomlagoon.JSON;

public class DataManager : MonoBehaviour
{
	private JSONObject _data;
	
	private static DataManager _instance;
	
	private Dictionary<string, string> _strings;
	private Dictionary<string, bool> _bools;
	private Dictionary<string, int> _ints;
	
	/// <summary>
	/// -1 capsules and a zero checkpoint are the values that mean none; ResetTempValues restores
	/// both.
	/// </summary>
	private int _tempCapsules = -1;
	private Vector3 _tempCheckpoint = Vector3.zero;
	
	private void Awake()
	{
		_instance = this;
	}
	
	public int TempCapsules
	{
		get { return _tempCapsules; }
		set { _tempCapsules = value; }
	}
	
	public Vector3 TempCheckpoint
	{
		get { return _tempCheckpoint; }
		set { _tempCheckpoint = value; }
	}
	
	public void ResetTempValues()
	{
		_tempCapsules = -1;
		_tempCheckpoint = Vector3.zero;
	}
	
	public void Init()
	{
		_strings = new Dictionary<string, string>();
		_strings.Add("keyboardXMLMap", string.Empty);
		_strings.Add("mouseXMLMap", string.Empty);
		_strings.Add("language", "en");
		
		_bools = new Dictionary<string, bool>();
		_bools.Add("stanley_cup", false);
		_bools.Add("radio", false);
		_bools.Add("medkit", false);
		_bools.Add("crowbar", false);
		_bools.Add("inside", false);
		_bools.Add("sawSpeech", false);
		
		_ints = new Dictionary<string, int>();
		_ints.Add("lastCompletedLevelNum", 4);
		
		List<string> boolKeys = new List<string>(_bools.Keys);
		List<string> stringKeys = new List<string>(_strings.Keys);
		List<string> intKeys = new List<string>(_ints.Keys);
		
		if (File.Exists(Application.persistentDataPath + "/saves.sav"))
		{
			_data = JSONObject.Parse(File.ReadAllText(Application.persistentDataPath + "/saves.sav"));
			foreach (string key in boolKeys)
			{
				// Keys missing from an older save are added from the defaults in memory only; the
				// file is updated at the next Save.
				if (!_data.ContainsKey(key))
				{
					_data.Add(key, _bools[key]);
				}
			}
			
			foreach (string key in stringKeys)
			{
				if (!_data.ContainsKey(key))
				{
					_data.Add(key, _strings[key]);
				}
			}
			
			foreach (string key in intKeys)
			{
				if (!_data.ContainsKey(key))
				{
					// Stored as a double because the JSON object holds numbers that way;
					// LastCompletedLevelNum casts it back to int.
					_data.Add(key, (double)_ints[key]);
				}
			}
		}
		else
		{
			_data = new JSONObject();
			foreach (string key in boolKeys)
			{
				_data.Add(key, _bools[key]);
			}
			
			foreach (string key in stringKeys)
			{
				_data.Add(key, _strings[key]);
			}
			
			foreach (string key in intKeys)
			{
				_data.Add(key, (double)_ints[key]);
			}
			
			// Writes the new defaults right away so that the file exists on the next start.
			Save();
		}
		
		stringKeys.Clear();
		boolKeys.Clear();
		intKeys.Clear();
	}
	
	/// <summary>
	/// Progress and collected items go back to the defaults that Init writes for a new save.
	/// </summary>
	public void ResetData()
	{
		// Deleting the file first makes Init take the no-file branch and write fresh defaults.
		File.Delete(Application.persistentDataPath + "/saves.sav");
		Init();
	}
	
	public void LoadDefaultControls()
	{
		// Only writes the current data; no control values are changed here.
		Save();
	}
	
	public void Save()
	{
		File.WriteAllText(Application.persistentDataPath + "/saves.sav", _data.ToString(), System.Text.Encoding.UTF8);
	}
	
	public string keyboardMap
	{
		get { return _data.GetString("keyboardXMLMap"); }
		set { _data["keyboardXMLMap"] = value; }
	}
	
	public string mouseMap
	{
		get { return _data.GetString("mouseXMLMap"); }
		set { _data["mouseXMLMap"] = value; }
	}
	
	public bool GetCollectableStatus(string id)
	{
		return _data.GetBoolean(id);
	}
	
	public void SetCollectableStatus(string id, bool value)
	{
		_data[id] = value;
	}
	
	public bool SawSpeech
	{
		get { return _data.GetBoolean("sawSpeech"); }
		set { _data["sawSpeech"] = value; }
	}
	
	/// <summary>
	/// The collectables are the saved flags other than sawSpeech.
	/// </summary>
	public int Collected
	{
		get
		{
			int collected = 0;
			foreach (string key in _bools.Keys)
			{
				// With stanley_cup and radio set and the other four flags false, this returns 2
				// out of a TotalCollectable of 5.
				if (key != "sawSpeech" && GetCollectableStatus(key)) collected++;
			}
			return collected;
		}
	}
	
	public int TotalCollectable
	{
		// Six flags are declared; leaving out sawSpeech gives 5.
		get { return _bools.Count - 1; }
	}
	
	public int LastCompletedLevelNum
	{
		get { return (int)_data.GetNumber("lastCompletedLevelNum"); }
		set { _data["lastCompletedLevelNum"] = (double)value; }
	}
	
	public string language
	{
		get { return _data.GetString("language"); }
		set { _data["language"] = value; }
	}
	
	public static DataManager instance
	{
		get { return _instance; }
	}
}
