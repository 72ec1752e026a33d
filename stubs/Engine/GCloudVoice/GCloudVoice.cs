// Stand-in for the GCloud Voice SDK (namespace gcloud_voice), a device/outside voice service.
// It carries no audio: it keeps the service's state (app info, initialised, mode, paused, the
// room joined, mic and speaker open) and answers each call with 0 when the call is valid in that
// state, or an error code. Room results arrive as in the SDK, from Poll(): JoinTeamRoom's
// OnJoinRoomComplete and QuitRoom's OnQuitRoomComplete are raised on the next Poll().
using System.Collections.Generic;

namespace gcloud_voice
{
	public enum GCloudVoiceMode
	{
		/// <summary>
		/// Only RealTime is declared here, whereas the SDK's enum has further modes, such as
		/// Messages.
		/// </summary>
		RealTime = 0,
	}

	public abstract class IGCloudVoice
	{
		public enum GCloudVoiceCompleteCode
		{
			JoinRoomSuccess = 1,
			QuitRoomSuccess = 2,
		}

		public delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
		public delegate void QuitRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
		public delegate void MemberVoiceHandler(int[] members, int count);

		public abstract event JoinRoomCompleteHandler OnJoinRoomComplete;
		public abstract event QuitRoomCompleteHandler OnQuitRoomComplete;
		public abstract event MemberVoiceHandler OnMemberVoice;

		public abstract int SetAppInfo(string appID, string appKey, string openID);
		public abstract int SetServerInfo(string url);
		public abstract int Init();
		public abstract int SetMode(GCloudVoiceMode mode);
		public abstract int Poll();
		public abstract int Pause();
		public abstract int Resume();
		public abstract int JoinTeamRoom(string roomName, int msTimeout);
		public abstract int QuitRoom(string roomName, int msTimeout);
		public abstract int OpenMic();
		public abstract int CloseMic();
		public abstract int OpenSpeaker();
		public abstract int CloseSpeaker();
	}

	public static class GCloudVoice
	{
		static IGCloudVoice engine;

		public static IGCloudVoice GetEngine()
		{
			if (engine == null) engine = new VoiceEngine();
			return engine;
		}
	}

	// The error codes of this stand-in (0 is success).
	internal static class VoiceError
	{
		internal const int Success = 0;
		internal const int BadParameter = 1;
		internal const int NeedAppInfo = 2;
		internal const int NotInitialised = 3;
		internal const int WrongMode = 4;
		internal const int Paused = 5;
		internal const int AlreadyInRoom = 6;
		internal const int NotInRoom = 7;
	}

	internal sealed class VoiceEngine : IGCloudVoice
	{
		public override event JoinRoomCompleteHandler OnJoinRoomComplete;
		public override event QuitRoomCompleteHandler OnQuitRoomComplete;
		/// <summary>
		/// Never raised in this stub, so no member is ever reported as speaking. The SDK raises it
		/// from Poll while members talk in a real-time room.
		/// </summary>
		public override event MemberVoiceHandler OnMemberVoice;

		string appId, appKey, openId, serverUrl;
		bool initialised, modeSet, paused;
		internal bool micOpen, speakerOpen;  // the device state the calls switch
		GCloudVoiceMode mode;
		string room;                // the room joined or being joined
		bool joined;
		int memberId;
		int nextMemberId = 1;
		readonly Queue<System.Action> pending = new Queue<System.Action>();

		public override int SetAppInfo(string appID, string appKey, string openID)
		{
			if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(openID))
				return VoiceError.BadParameter;
			appId = appID;
			this.appKey = appKey;
			openId = openID;
			return VoiceError.Success;
		}

		public override int SetServerInfo(string url)
		{
			if (string.IsNullOrEmpty(url)) return VoiceError.BadParameter;
			serverUrl = url;
			return VoiceError.Success;
		}

		public override int Init()
		{
			if (appId == null) return VoiceError.NeedAppInfo;
			initialised = true;
			return VoiceError.Success;
		}

		public override int SetMode(GCloudVoiceMode mode)
		{
			if (!initialised) return VoiceError.NotInitialised;
			this.mode = mode;
			modeSet = true;
			return VoiceError.Success;
		}

		// Delivers the room results that are due.
		public override int Poll()
		{
			if (!initialised) return VoiceError.NotInitialised;
			if (paused) return VoiceError.Success;
			while (pending.Count > 0) pending.Dequeue()();
			return VoiceError.Success;
		}

		public override int Pause()
		{
			if (!initialised) return VoiceError.NotInitialised;
			paused = true;
			return VoiceError.Success;
		}

		public override int Resume()
		{
			if (!initialised) return VoiceError.NotInitialised;
			paused = false;
			return VoiceError.Success;
		}

		public override int JoinTeamRoom(string roomName, int msTimeout)
		{
			if (!initialised) return VoiceError.NotInitialised;
			if (!modeSet || mode != GCloudVoiceMode.RealTime) return VoiceError.WrongMode;
			if (paused) return VoiceError.Paused;
			// msTimeout is only checked to be positive, and the join queued below always succeeds
			// on the next Poll. The SDK can instead report a join that times out or fails.
			if (string.IsNullOrEmpty(roomName) || msTimeout <= 0) return VoiceError.BadParameter;
			if (room != null) return VoiceError.AlreadyInRoom;
			room = roomName;
			int id = nextMemberId++;
			pending.Enqueue(() =>
			{
				if (room != roomName) return;
				joined = true;
				memberId = id;
				if (OnJoinRoomComplete != null) OnJoinRoomComplete(GCloudVoiceCompleteCode.JoinRoomSuccess, roomName, id);
			});
			return VoiceError.Success;
		}

		public override int QuitRoom(string roomName, int msTimeout)
		{
			if (!initialised) return VoiceError.NotInitialised;
			if (string.IsNullOrEmpty(roomName) || msTimeout <= 0) return VoiceError.BadParameter;
			if (room == null || room != roomName) return VoiceError.NotInRoom;
			int id = memberId;
			room = null;
			joined = false;
			pending.Enqueue(() =>
			{
				if (OnQuitRoomComplete != null) OnQuitRoomComplete(GCloudVoiceCompleteCode.QuitRoomSuccess, roomName, id);
			});
			return VoiceError.Success;
		}

		public override int OpenMic()
		{
			if (!initialised) return VoiceError.NotInitialised;
			if (!joined) return VoiceError.NotInRoom;
			micOpen = true;
			return VoiceError.Success;
		}

		public override int CloseMic()
		{
			if (!initialised) return VoiceError.NotInitialised;
			micOpen = false;
			return VoiceError.Success;
		}

		public override int OpenSpeaker()
		{
			if (!initialised) return VoiceError.NotInitialised;
			if (!joined) return VoiceError.NotInRoom;
			speakerOpen = true;
			return VoiceError.Success;
		}

		public override int CloseSpeaker()
		{
			if (!initialised) return VoiceError.NotInitialised;
			speakerOpen = false;
			return VoiceError.Success;
		}
	}
}
