/*
 * Sends the game's HTTP requests to one host as coroutines on this singleton behaviour, building
 * each URL from host, port and a sub-path. The untyped get and post hand raw JsonData to success
 * and the WWW to failure. The typed get and post deserialize into an HttpResp subtype and treat
 * errCode 0 as success. They turn transport errors into a local networkError response, and without
 * a failure callback they show a localized hint instead. The public fetch and account methods each
 * pick a path and one of these helpers.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class HttpResp {
	/// <summary>
	/// Base for typed responses: 0 means success, and any other value is routed to failure or the
	/// default hint.
	/// </summary>
	public int errCode;
}

public class HttpController: MonoBehaviour
{
	// The game server's host; settable, so it can point elsewhere (such as 127.0.0.1).
	public static string host = "http://gameserver.example";
	
	public static HttpController current;

	/*
	 *  \fn    		void Awake()
	 *  \brief 		Unity message, 初始化
	 *  \details 	
	 *	\param 		none
	 *  \return 	none
	 */

	protected void Awake() {
		current = this;
	}

	protected void OnDestroy() {
		current = null;
	}



	/// <summary>
	/// Takes the first path segment as the module, but both branches give port 29090. So every
	/// sub-path becomes host:29090/subUrl; for example, account/v1/login becomes
	/// host:29090/account/v1/login.
	/// </summary>
	private string absoulteUrl(string subUrl) {
		string module = subUrl.Split('/')[0];
		int port;
		switch (module) {
		case "account":
		case "game":
			port = 29090;
			break;
		default:
			port = 29090;
			break;
		}

		string absoulteUrl = string.Format("{0}:{1}/{2}", host, port, subUrl);
		Debug.Log(absoulteUrl);

		return absoulteUrl;
	}


	/// <summary>
	/// Takes the form's default headers and sets the JSON content type that the post helpers send
	/// with their UTF-8 body.
	/// </summary>
	private Dictionary<string, string> header() {
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		headers["Content-Type"] = "application/json";
		return headers;
	}

	private IEnumerator getObject(string urlStr, Action<JsonData> success, Action<WWW> failure) {
		WWW response = new WWW(urlStr);
		// Yielding the WWW resumes the coroutine once the request finishes; error stays null on
		// success.
		yield return response;

		if (response.error != null) {
			Debug.Log("http get failed, error = " + response.error);
			
			if (failure != null) failure(response);
		} else {
			JsonData result = JsonMapper.ToObject(response.text);

			if (success != null) success(result);
		}
	}

	private IEnumerator getObject<T>(string urlStr, bool hangUI, Action<T> success, Action<T> failure = null) where T : HttpResp, new() {
		WWW response = new WWW(urlStr);

		// The loading panel covers only the wait for the request. It is removed before any
		// callback runs, so callbacks can open other UI.
		if (hangUI)
			LoadingPanel.show();

		yield return response;

		if (hangUI)
			LoadingPanel.remove();

		if (response.error != null) {
			Debug.Log("http get failed, error = " + response.error);

			// On transport errors no body is read. A fresh T carrying networkError gives callers
			// the same shape as a server error.
			var rspObj = new T();
			rspObj.errCode = (int)kHttpErrCode.networkError; // 本地定义网络连接错误的code
			if (failure != null) {
				failure(rspObj);
			} else {
				showDefaultErrorHint(rspObj);
			}
		} else {
			var rspObj = JsonMapper.ToObject<T>(response.text);
			// Server-side errors come back as a parsed T with a nonzero errCode and follow the
			// same route as network errors.
			if (rspObj.errCode == 0) {
				if (success != null) success(rspObj);
			} else if (failure != null) {
				failure(rspObj);
			} else {
				showDefaultErrorHint(rspObj);
			}
		}
	}

	private IEnumerator postObject(string urlStr, System.Object body, Action<JsonData> success, Action<WWW> failure) {
		string json = JsonMapper.ToJson(body);
		byte[] rawData = System.Text.Encoding.UTF8.GetBytes(json);
		WWW response = new WWW(urlStr, rawData, header());
		yield return response;

		if (response.error != null) {
			Debug.LogFormat("http post failed, error = {0}\n{1}", response.error, response.text);
			
			if (failure != null) failure(response);
		} else {
			JsonData result = JsonMapper.ToObject(response.text);

			if (success != null) success(result);
		}
	}

	/// <summary>
	/// Follows the same rules as the typed get: loading panel only while waiting, errCode 0 to
	/// success, and network or server errors to failure or the default hint.
	/// </summary>
	private IEnumerator postObject<T>(string urlStr, System.Object body, bool hangUI, Action<T> success, Action<T> failure = null) where T : HttpResp, new() {
		string json = JsonMapper.ToJson(body);
		byte[] rawData = System.Text.Encoding.UTF8.GetBytes(json);
		WWW response = new WWW(urlStr, rawData, header());

		if (hangUI)
			LoadingPanel.show();

		yield return response;

		if (hangUI)
			LoadingPanel.remove();

		if (response.error != null) {
			Debug.LogFormat("http post failed, error = {0}\n{1}", response.error, response.text);

			var rspObj = new T();
			rspObj.errCode = (int)kHttpErrCode.networkError; // 本地定义网络连接错误的code
			if (failure != null) {
				failure(rspObj);
			} else {
				showDefaultErrorHint(rspObj);
			}
		} else {
			var rspObj = JsonMapper.ToObject<T>(response.text);
			if (rspObj.errCode == 0) {
				if (success != null) success(rspObj);
			} else if (failure != null) {
				failure(rspObj);
			} else {
				showDefaultErrorHint(rspObj);
			}
		}
	}

	private void showDefaultErrorHint(HttpResp resp) {
		// The key uses the enum name of the code, so networkError looks up
		// ui_httpErrorMessage_networkError. A code with no matching member prints as its number.
		string key = string.Format("ui_httpErrorMessage_{0}", (kHttpErrCode)resp.errCode);
		OSD.showHintOsd(Localization.Get(key));
	}

	//TEST
	public void TestGet() {
		var url_01 = absoulteUrl("hello-world");
		
		var coroutine = getObject(url_01, 
			delegate(JsonData result) {
				Debug.Log("result:id=" + result["id"] + ", content=" + result["content"]);
			},
			delegate(WWW response) {
				Debug.Log("test get failed");
			}
		);
		StartCoroutine(coroutine);
	}

	//TEST
	public void TestPost() {
		var url_02 = absoulteUrl("hello-world/post/hello");
		
		var body = new {i = 12345678, str = "hello square"};

		var coroutine = postObject(url_02, body,
			delegate(JsonData result) {
				Debug.Log("result:id=" + result["id"] + ", content=" + result["content"]);
			},
			delegate(WWW response) {
				Debug.Log("test post failed");
			}
		);
		StartCoroutine(coroutine);
	}

	public void fetchAppVersion(Action<LaunchSceneController.AppVerResp> success, Action<LaunchSceneController.AppVerResp> failure) {
		// The platform query is the publisher's integer value; the version reply takes the typed
		// path without the loading panel.
		var urlStr = absoulteUrl(string.Format("game/v1/version?platform={0}", (int)PublishController.getPublisher()));
		Debug.Log("HttpManager=> Start fetching app version...");
		StartCoroutine(getObject(urlStr, false, success, failure));
	}

	public void fetchNoticeBoard(Action<LoginSceneController.NoticeBoardResp> success, Action<LoginSceneController.NoticeBoardResp> failure) {
		var rsp = new LoginSceneController.NoticeBoardResp();
rsp.text = "test text haha";
		success(rsp);
	}

	public void fetchAssetBundleResource(Action<LitJson.JsonData> success) {
		var urlStr = absoulteUrl(string.Format("game/v1/resversion?platform={0}", (int)PublishController.getPublisher()));
		Debug.Log("HttpManager=> Start fetching asset bundles...");
		// Untyped get with no failure callback, so errors are only logged and success is not
		// called.
		StartCoroutine(getObject(urlStr, success, null));
	}

	public void fetchVerifyCode(string account, int phoneType, Action<JsonData> success) {
		var urlStr = absoulteUrl("user/v1/verify/code");
		int userId = UserData.current.userId;
		int sex = Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 2;
		var req = new {
			account = account,
			id = userId,
			sms_type = phoneType,
			sex = sex
		};
		// Untyped post, so errCode in the reply is not checked here and success receives whatever
		// JSON came back.
		StartCoroutine(postObject(urlStr, req, success, null));
	}

	public void login(LoginSceneController.LoginReq body, Action<LoginSceneController.LoginResp> success, Action<LoginSceneController.LoginResp> failure) {
		var urlStr = absoulteUrl("account/v1/login");
		// hangUI is true, so the loading panel blocks the UI while login is in flight; register
		// and selectServer do the same.
		StartCoroutine(postObject(urlStr, body, true, success, failure));
	}

	public void register(LoginSceneController.RegReq body, Action<LoginSceneController.RegResp> success, Action<LoginSceneController.RegResp> failure) {
		var urlStr = absoulteUrl("account/v1/register");
		StartCoroutine(postObject(urlStr, body, true, success, failure));
	}

	public void selectServer(LoginSceneController.SelectServerReq body, Action<LoginSceneController.SelectServerResp> success, Action<LoginSceneController.SelectServerResp> failure) {
		var urlStr = absoulteUrl("game/v1/server");
		StartCoroutine(postObject(urlStr, body, true, success, failure));
	}

	public void fetchServerList(Action<JsonData> response) {
		var urlStr = absoulteUrl("game/v1/serverList");
		StartCoroutine(getObject(urlStr, response, null));
	}
}
