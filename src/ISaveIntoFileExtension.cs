/*
 * Extension methods that save an ISaveIntoFile's serializableData to the path it reports and load
 * it back, using BinaryFormatter. serialize overwrites any existing file (FileMode.Create).
 * deserialize replaces serializableData only when the file exists and parses, and deletes the file
 * when parsing fails. deleteFile is used both by callers and by that failure path in deserialize.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


/// <summary>
/// 将可序列化的对象保存到文件的拓展方法。
/// </summary>
public static class ISaveIntoFileExtension
{
	/// <summary>
	/// 序列化到文件。
	/// </summary>
	/// <param name="instance">Instance.</param>
	public static void serialize(this ISaveIntoFile instance)
	{
		string filePath = instance.getFilePath ();
		// A null path means the instance has nothing to save; serialize checks only for null,
		// while deserialize also returns on an empty string.
		if (filePath == null) {
			return;
		}
		Debug.LogFormat ("ISaveIntoFileExtension=> 正在序列化数据到本地文件:{0}", filePath);
		// 1> 构建文件流
		FileStream fileStream = new FileStream (filePath, FileMode.Create);

		// 2> 构建序列化工具
		BinaryFormatter binaryFormatter = new BinaryFormatter ();

		// A failure is logged and not rethrown, so the caller cannot tell whether the save
		// succeeded; the finally block releases the file in every case.
		try {
			// 3> 序列化
			binaryFormatter.Serialize (fileStream, instance.serializableData);
		} 
		catch (System.SystemException exception) {
			Debug.LogError ("ISaveIntoFileExtension=> Fail to serialize, reason:" + exception.Message);
		} 
		finally {
			// 5> 关闭文件流
			fileStream.Close ();
		}
	}


	/// <summary>
	/// 反序列化文件。
	/// </summary>
	/// <param name="instance">Instance.</param>
	public static void deserialize(this ISaveIntoFile instance)
	{
		// 1> 判断文件是否存在。
		string filePath = instance.getFilePath ();
		if (string.IsNullOrEmpty (filePath)) {
			return;
		}
		// With no file, serializableData keeps whatever value it already had.
		if (File.Exists (filePath) == false) {

			return;
		}

		// 2> 创建文件流
		FileStream fileStream = new FileStream (filePath, FileMode.Open);

		try {
			// 3> 构建反序列化工具
			BinaryFormatter binaryFormatter = new BinaryFormatter ();

			// 4> 反序列化
			instance.serializableData = binaryFormatter.Deserialize (fileStream);

		} 
		catch (System.SystemException exception) {
			Debug.LogError ("ISaveIntoFileExtension=> Fail to deserialize, reason:" + exception.Message);
			// 反序列化失败，关闭文件流后删除文件。
			fileStream.Close ();
			// A file that cannot be parsed is deleted so later loads do not fail on the same file;
			// the stream is closed first so it no longer holds the file open during the delete.
			instance.deleteFile ();
		} 
		finally {
			// 5> 关闭文件流
			fileStream.Close ();
		}
	}


	/// <summary>
	/// 删除文件。
	/// </summary>
	/// <param name="instance">Instance.</param>
	public static void deleteFile(this ISaveIntoFile instance)
	{
		// 1> 判断文件是否存在。
		string filePath = instance.getFilePath ();
		// File.Exists returns false for a null path, so a null from getFilePath makes this a no-op
		// rather than an exception.
		if (File.Exists (filePath)) {
			File.Delete (filePath);
		}
	}
}
