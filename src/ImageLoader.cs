/*
 * Downloads images with WWW and caches them on disk, in CommonInfo.imageCachePath() under the
 * string hash code of the URL. startLoading checks whether that cache file exists and starts
 * either the download coroutine or the local-load coroutine on this MonoBehaviour. Both paths hand
 * the finished WWW to completion, which is called without a null check. The fail callback is
 * optional. sharedLoader returns the component attached to AppDelegate.current, so that object
 * must carry an ImageLoader.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;


/// <summary>
/// 网络图片下载类。
/// </summary>
public class ImageLoader : MonoBehaviour
{
	public ImageLoader () {

	}


	/// <summary>
	/// 获取当前的网络图片下载器实例。
	/// </summary>
	/// <returns>The loader.</returns>
	public static ImageLoader sharedLoader()
	{
		return AppDelegate.current.GetComponent<ImageLoader> ();
	}

	
	/// <summary>
	/// 下载图片。
	/// </summary>
	/// <param name="urlStr">Url string.</param>
	/// <param name="completion">Completion.</param>
	public void startLoading( string urlStr, Action<WWW> completion, Action downfail, bool isJpg)
	{
		// 1.判断该文件是否已经下载过。
		string filePath = CommonInfo.imageCachePath () + urlStr.GetHashCode();
		// The cache file name is urlStr.GetHashCode() appended to the cache directory.
		// downLoadImage, loadLocalImage and saveImageToLocal repeat the same formula, so changing
		// it in one place makes the others miss the cache.
		if (File.Exists (filePath) == false) {
			StartCoroutine (downLoadImage (urlStr, completion, downfail, isJpg));
		} else {
			StartCoroutine (loadLocalImage (urlStr, completion, downfail));
		}
	}


	/// <summary>
	/// 协程下载。
	/// </summary>
	/// <returns>The load remote image.</returns>
	/// <param name="urlStr">Url string.</param>
	/// <param name="completion">Completion.</param>
	private IEnumerator downLoadImage(string urlStr, Action<WWW> completion, Action fail, bool isjpg) {
		WWW image = new WWW (urlStr);
		yield return image;
		string filePath = CommonInfo.imageCachePath () + urlStr.GetHashCode ();
		// On success the texture is re-encoded rather than saved as the downloaded bytes, so the
		// cached file is JPG or PNG depending on isjpg. The file is written before completion
		// runs, so a later call for the same URL loads from disk.
		if (image.isDone && string.IsNullOrEmpty(image.error)) {
		    byte[] bytes;
            if (isjpg)
            {
                bytes = image.texture.EncodeToJPG();
            }
            else
            {
                bytes = image.texture.EncodeToPNG();
            }
			File.WriteAllBytes (filePath, bytes);

			completion (image);
		} else {
			if (fail != null) {
				fail ();
			}
		}

	}


	/// <summary>
	/// 从本地加载图片。
	/// </summary>
	/// <returns>The local image.</returns>
	public IEnumerator loadLocalImage(string urlStr, Action<WWW> completion, Action fail) {
		string filePath = "file:///" + CommonInfo.imageCachePath () + urlStr.GetHashCode();
		WWW image = new WWW ( filePath );
		yield return image;
		// 解析
		if (image.isDone && string.IsNullOrEmpty(image.error)) {
			completion (image);
		} else {
			if (fail != null) {
				fail ();
			}
		}
	}
    

	/// <summary>
	/// Stores a texture under the hash of name and always encodes it as JPG. A later startLoading
	/// whose URL string equals name therefore loads this file from the cache. Any existing file is
	/// deleted first.
	/// </summary>
	public void saveImageToLocal(Texture2D texture, string name)
	{
        string filePath = CommonInfo.imageCachePath() + name.GetHashCode();
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
        byte[] bytes = texture.EncodeToJPG();
        File.WriteAllBytes(filePath, bytes);
	}
}
