/*
 * Generic base for singleton table readers: each subclass names a CSV file and its id column, and
 * gets one shared instance loaded at construction. Construction calls initKey, then loads the text
 * asset, parses it with Utils.readCSV, strips the last row and compares its id cell against a
 * CRC32 of the other rows. On mismatch the whole list is dropped, so every lookup then falls back
 * to its default. Lookups scan rows linearly by the id column.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CSVManager<T> where T:class, new() {
	public List<Hashtable> dataList;
	protected string filePath;
	protected string keyDataId;
	protected string keyName = "name";
	protected string keyDescription = "description";
	/// <summary>
	/// Created when CSVManager&lt;T&gt; is first touched, which runs the constructor below and
	/// loads the table.
	/// </summary>
	protected static T instance = new T();

	/// <summary>
	/// initKey must come first: loadDataList uses filePath and keyDataId.
	/// </summary>
	public CSVManager(){
		initKey ();
		loadDataList ();
	}
	
	public static T sharedManager(){
		return instance;
	}

	private TextAsset loadCSVFromAssetBundle(string csvPath) {
		TextAsset textAsset = null;
		bool debug = true;
		if(debug){
			// Resources paths carry no extension, so "Armor" resolves to the CommonData/Armor
			// asset.
			string csvFile = "CommonData/" + csvPath;
			textAsset = Resources.Load(csvFile) as TextAsset;
		}
		else
		{
			AssetBundle ab = BundleLoader.current.bundles[kBundleType.commonData];
			string[] temp = csvPath.Split('/');
			csvPath = temp[temp.Length-1] + ".csv";
			Debug.Log(csvPath);
			textAsset = ab.LoadAsset<TextAsset>(csvPath);
		}
		return textAsset;
	}
	
	private List<Hashtable> readCommonDataCSV(string csvPath){
		List<Hashtable> infoList = null;
		TextAsset textAsset = loadCSVFromAssetBundle (csvPath);	
		if (textAsset != null) {
			infoList = Utils.readCSV(textAsset); 
		}
		return infoList;
	}

	protected virtual void initKey(){
		Debug.LogError ("CSVManager=> MUST OVERRIDE INITKEY");
	}
	
	/// <summary>
	/// The last row is a checksum row, not data; it is removed before the checksum is computed so
	/// it does not hash itself.
	/// </summary>
	private void loadDataList(){
		dataList = readCommonDataCSV (filePath);

		if(dataList != null && dataList.Count>0){
			Hashtable tailInfo = dataList[dataList.Count-1];
			if(tailInfo != null){
				dataList.Remove(tailInfo);
				// The checksum string sits in that row's id column.
				string checksum = tailInfo.strForKey(keyDataId, string.Empty);
				string localChecksum = calFileChecksum();
				if(checksum != localChecksum){
					Debug.LogFormat("{0}.csv checksum not norrect, read = {1}, cal = {2}", filePath, checksum, localChecksum);
					// A null list makes getDataNum return 0 and every getter return its default.
					dataList = null;
				}
			}
		}
	} 

	public int getDataNum(){
		if (dataList == null)
			return 0;
		return dataList.Count;
	}
	
	/// <summary>
	/// First match wins; rows whose id cell is missing read as 0 and can match dataId 0.
	/// </summary>
	public Hashtable getDataInfo(int dataId){
		for(int i=0;i<getDataNum();i++){		
			Hashtable info = dataList[i];
			if(info.intForKey(keyDataId, 0) == dataId)
				return info;
		}
		return null;
	}

	/// <summary>
	/// An index at or past the row count gives 0.
	/// </summary>
	public int getId(int idx){
		int dataId = 0;
		if(idx < getDataNum()){
			Hashtable info = dataList[idx];
			dataId = info.intForKey(keyDataId, 0);
		}
		return dataId;
	}
	
	public string getName(int dataId){
		Hashtable info = getDataInfo (dataId);
		if(info == null)
			return string.Empty;
		string nameKey = info.strForKey(keyName, string.Empty);
		return Localization.Get (nameKey, true);
	}
	
	public string getDescription(int dataId){
		Hashtable info = getDataInfo (dataId);
		if(info == null)
			return string.Empty;
		string descKey = info.strForKey(keyDescription, string.Empty);

		return Localization.Get (descKey, true);
	}

	/// <summary>
	/// Concatenates every cell of every remaining row as text, then hashes that string with CRC32;
	/// an empty list hashes an empty string.
	/// </summary>
	private string calFileChecksum(){
		if(dataList == null)
			return string.Empty;

		System.Text.StringBuilder oriStr = new System.Text.StringBuilder ();

		for(int i=0;i<dataList.Count;i++){
			Hashtable info = dataList[i];
			foreach(object value in info.Values){
                oriStr.Append(Convert.ToString(value));
            }
		}

		string crc32 = CRC.instance.calCrc32 (oriStr.ToString ());

		return crc32;
	}
}
