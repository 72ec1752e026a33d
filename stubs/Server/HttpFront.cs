// Stand-in for the game's HTTP server: app version, register, login and the game server's address.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public class HttpFront
{
	readonly Settings settings;
	readonly Store store;
	readonly HttpListener listener = new HttpListener();

	public HttpFront(Settings settings, Store store)
	{
		this.settings = settings;
		this.store = store;
		listener.Prefixes.Add(string.Format("http://{0}:{1}/", settings.ip, settings.httpPort));
	}

	public void Start()
	{
		listener.Start();
		new Thread(() => {
			while (listener.IsListening) {
				var context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}) { IsBackground = true }.Start();
	}

	void Serve(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.Trim('/');
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		Console.WriteLine("http {0} {1} {2}", context.Request.HttpMethod, path, body);
		object reply;
		try {
			reply = Answer(path, body);
		} catch (Exception e) {
			Console.WriteLine("http error: " + e.Message);
			reply = null;
		}
		var response = context.Response;
		byte[] bytes = Encoding.UTF8.GetBytes(reply == null ? "" : JsonMapper.ToJson(reply));
		response.StatusCode = reply == null ? 404 : 200;
		response.ContentType = "application/json";
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	object Answer(string path, string body)
	{
		switch (path) {
		case "game/v1/version":
			return new LaunchSceneController.AppVerResp { version = settings.version, downloadUrl = settings.downloadUrl };
		case "account/v1/register": {
			var req = JsonMapper.ToObject<LoginSceneController.RegReq>(body);
			var account = store.Register(req.account, req.passwd);
			if (account == null) return new LoginSceneController.RegResp { errCode = (int)kHttpErrCode.accountTaken };
			return new LoginSceneController.RegResp { accountId = account.accountId };
		}
		case "account/v1/login": {
			var req = JsonMapper.ToObject<LoginSceneController.LoginReq>(body);
			var account = store.Find(req.account);
			if (account == null) return new LoginSceneController.LoginResp { errCode = (int)kHttpErrCode.accountNotFound };
			if (account.passwd != req.passwd) return new LoginSceneController.LoginResp { errCode = (int)kHttpErrCode.wrongPassword };
			return new LoginSceneController.LoginResp { accountId = account.accountId };
		}
		case "game/v1/server":
			return new LoginSceneController.SelectServerResp { url = settings.ip, port = settings.gamePort, notice = settings.notice };
		}
		return null;
	}
}
