/*
 * Tracks one outgoing TCP message and its callbacks. send writes the message with a 4-byte
 * big-endian length prefix, which matches the header TcpChannel reads back, and may start a 10 s
 * one-shot timer and a loading panel. A reply ends it through runSuccessAction or
 * runFailureAction; if the timer fires first, didTimeout either marks it for resend and resets the
 * channel or drops it with a timeout error.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class TcpRequest : SocketRequest
{
	public TcpChannel channel;
	public Action<Hashtable> successAction;
	public Action<Hashtable> failureAction;

    private System.Timers.Timer _timer;
	public int retryCnt;
    public bool needResend;
    /// <summary>
    /// Set on timeout when needResend is true; TcpChannel.didConnect sends such requests again
    /// after reconnecting and clears the flag.
    /// </summary>
    public bool waitResend;
    public bool hangUI;

	void initTimer()
	{
		if (_timer == null) {
			int timeout = 10*1000;

			_timer = new System.Timers.Timer (timeout);
			_timer.AutoReset = false;
			_timer.Elapsed += didTimeout;
		}
	}

	void didTimeout(object obj, System.Timers.ElapsedEventArgs e)
	{
		Debug.LogErrorFormat("TcpRequest=> time out, msgType = {0}, requestId = {1}", msgType, requestId);

        // The request stays in channel.requests. After the reconnect, didConnect resends it and
        // the completion binds the user again on the game or room channel.
        if (needResend)
        {
            waitResend = true;

            channel.resetSocket(() =>
            {
                if (channel.channelId == SocketManager.kChannel.game)
                {
					SocketManager.sharedManager().bindUser_gameChannel(successInfo =>
					{
					},failureInfo=>
					{
					});
					
                }
                else if (channel.channelId == SocketManager.kChannel.room)
                {
					SocketManager.sharedManager().bindUser_roomChannel(successInfo =>
					{
					},failureInfo=>
					{
					});

                }
            });
        }
        else
        {
			// Removed before the failure runs, so a late reply with this id finds no request.
			channel.requests.Remove (this);

			var info = new Hashtable ();
			info ["errMsg"] = Localization.Get ("ui_error_requestTimeout", true);
			
			runFailureAction (info);
        }
	}

	public void send(bool hasResponse)
	{
		using (var stream = new System.IO.MemoryStream ()) 
		{
			// Fixed32BigEndian writes the same 4-byte length header that
			// TcpChannel.ReceiveCallback decodes.
			ProtoBuf.Serializer.SerializeWithLengthPrefix<LanreLix.CyveraSocketMessage> (stream, msg, ProtoBuf.PrefixStyle.Fixed32BigEndian);
			// The timer starts first, so a reply that comes back at once stops it.
			if (hasResponse) {
				startTimer ();
			}

			channel.sendTcpData (stream);
		}

		if (hangUI) {
			Loom.QueueOnMainThread (() => {
				LoadingPanel.show (30, 1);
			});
		}
	}

    public void startTimer()
	{
		initTimer ();
        _timer.Start ();
	}

	public void stopTimer()
	{
		if (_timer != null) {
			_timer.Stop ();
		}
	}

	public void runSuccessAction(Hashtable successInfo)
	{
		// Only the callback and the panel removal are queued; the timer is stopped right away on
		// the calling thread.
		Loom.QueueOnMainThread (() => {
			if (successAction != null) {
				successAction (successInfo);
			}

			if(hangUI)
			{
				LoadingPanel.remove();
			}
		});

		stopTimer ();
	}

	public void runFailureAction(Hashtable failureInfo)
	{
		Loom.QueueOnMainThread (() => {
			if(failureAction != null)
			{
				failureAction(failureInfo);
			}
			else
			{
				// Without a failure callback the error is shown as a hint dialog.
				showFailureOsd(failureInfo);
			}
			
			if(hangUI)
			{
				LoadingPanel.remove();
			}
		});

		stopTimer ();
	}

	void showFailureOsd(Hashtable failureInfo)
	{
	    string key = "unknownError";
        string msg = Localization.Get(key, true);

	    if (failureInfo == null)
	    {
	        OSD.showHintOsd(msg);
	    }
      else
	    {
            // Uses the info's errMsg, with the generic unknown-error text passed as the second
            // argument to valueForKey.
            msg = failureInfo.valueForKey("errMsg", msg);	        
			OSD.showHintOsd(msg);
	    }
	}
}
