/*
 * Loads one language's text from a Resources JSON file and serves dialogue lines, photo
 * descriptions, hints, tutorials and UI names from it. LoadLanguage must run before any getter.
 * Each later call empties the previous containers before filling new ones.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System.Collections.Generic;

public class TextManager : MonoBehaviour {
	
	private static TextManager _instance;
	private List<List<string>> _speakers;
	private List<string> _photos;
	private JSONObject _uiNames;
	private JSONObject _hints;
	private JSONObject _tutorials;
	private TextAsset _text;

	void Awake() {
		_instance = this;
	}

	static public TextManager instance{get{return _instance;}}

	/// <summary>
	/// GetLines returns the stored lists themselves, so a caller still holding one sees it emptied
	/// here on the next load.
	/// </summary>
	public void LoadLanguage(string language) {
		
		if (_text != null) {
			_text = null;
		}

		if (_uiNames != null) {
			_uiNames.Clear();
		}
		if (_tutorials != null) {
			_tutorials.Clear();
		}

		if (_hints != null) {
			_hints.Clear();
		}

		if (_photos != null) {
			_photos.Clear();
		}

		if (_speakers != null) {
			for (int i = 0; i < _speakers.Count; i++) {
				_speakers[i].Clear();
			}
			_speakers.Clear();
		}


		// For "en" this loads Resources/text/en/text. If no such TextAsset exists, the cast gives
		// null and reading .text throws.
		_text = Resources.Load("text/" + language + "/text") as TextAsset;
		JSONObject json = JSONObject.Parse(_text.text);
		JSONArray jsonSpeakers = json.GetArray("speakers");
		JSONArray jsonPhotos = json.GetArray("photos");
		
		_uiNames = json.GetObject("uiNames");
		_tutorials = json.GetObject("tutorials");
		_hints = json.GetObject("hints");

		_speakers = new List<List<string>>();
		_photos = new List<string>();

		// Each speakers entry is an array of strings, so GetLines(i) returns the i-th entry's
		// lines in file order.
		for(int i = 0; i < jsonSpeakers.Length; i++) {
			List<string> list = new List<string>();
			JSONArray lines = jsonSpeakers[i].Array;
			for(int j = 0; j < lines.Length; j++) {
				list.Add(lines[j].Str);
			}
			_speakers.Add(list);
		}

		for(int i = 0; i < jsonPhotos.Length; i++) {
			_photos.Add(jsonPhotos[i].Str);
		}
		
		json.Clear();
		jsonSpeakers.Clear();
		jsonPhotos.Clear();
	}

	public List<string> GetLines(int id) {
		return _speakers[id];
	}

	public string GetHint(string key) {
		return _hints[key].Str;
	}

	public string GetTutorial(string key) {
		return _tutorials[key].Str;
	}

	public string GetPhotoDescription(int id) {
		return _photos[id];
	}

	public string GetUIName(string key) {
		return _uiNames[key].Str;
	}
}
