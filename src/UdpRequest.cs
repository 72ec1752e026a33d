/*
 * Tracks one outgoing UDP message. send writes it through its channel and, when needAck is set,
 * lists it in the channel's requests and starts a 100 ms one-shot timer. On timeout, didTimeout
 * either resends and rearms the timer or drops the request and reports failure. An ack reaching
 * UdpChannel.didRecvUdpAck instead stops the timer and runs the success callback.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UdpRequest : SocketRequest
{
    public UdpChannel channel;
    private System.Timers.Timer timer;
	public int retryCnt;
    public bool needAck;
    public Action successAction;
    public Action failureAction;

	void initTimer()
    {
		if (timer == null) 
        {
			timer = new System.Timers.Timer ();
			timer.AutoReset = false;
			timer.Elapsed += didTimeout;
		}
	}

	public void startTimer()
    {
		initTimer ();
		int ping = LockStepController.current.ping;
		// Each attempt waits 100 ms; AutoReset is off, so it fires once per start.
		timer.Interval = 100;
		timer.Start ();
	}

	public void stopTimer()
    {
		if (timer != null) 
        {
			timer.Stop ();
		}
	}

	void didTimeout(object obj, System.Timers.ElapsedEventArgs e)
    {
			if (retryCnt < 0)
			{
							Debug.LogErrorFormat ("UdpRequest time out, resend, msgType = {0}, requestId = {1}", msgType, requestId);
							resend ();
							retryCnt ++;
			}
			else
			{
				Debug.LogErrorFormat ("UdpRequest resend failed, give up, msgType = {0}, requestId = {1}", msgType, requestId);
                // Once removed from the list, a late ack for this id is ignored by didRecvUdpAck.
                channel.requests.Remove(this);
				runFailureAction ();
			}
	}

	public void send()
    {
		channel.sendRequest (this);
        // Only requests that need an ack are listed and timed; others are sent and forgotten.
        if (needAck)
        {
            channel.requests.Add(this);
            startTimer();
        }
	}

    void resend()
    {
		channel.sendRequest (this);
		startTimer ();
	}

	public void runSuccessAction()
    {
		Loom.QueueOnMainThread (() => {
			if (successAction != null) {
				successAction ();
			}
		});
		
		// The timer is stopped at once; only the callback waits on the Loom queue.
		stopTimer ();
	}

	public void runFailureAction()
    {
		Loom.QueueOnMainThread (() => {
			if (failureAction != null) {
				failureAction ();
			}
		});

		stopTimer ();
	}
}
