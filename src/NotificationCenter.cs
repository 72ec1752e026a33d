using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 通知类。
/// </summary>
public class Notification
{
    /// <summary>
    /// 通知携带的信息。
    /// </summary>
    public Hashtable userInfo;
}


/// <summary>
/// 通知组。一个NotificationGroup表示所有对同一个通知事件感兴趣的观察者。
/// </summary>
public class NotificationGroup
{
    /// <summary>
    /// 订阅者与回调的字典。
    /// </summary>
    public Dictionary<object, NotifyEventHandler> scPairs = new Dictionary<object, NotifyEventHandler>();
}


/// <summary>
/// 通知中心。
/// </summary>
public class NotificationCenter
{
    /// <summary>
    /// 一个通知组字典。
    /// </summary>
    private Dictionary<string, NotificationGroup> _notiTable = new Dictionary<string, NotificationGroup>();


    /// <summary>
    /// 获取通知中心的默认实例。
    /// </summary>
    /// <returns>The center.</returns>
    public static NotificationCenter DefaultCenter()
    {
        // A single shared instance is created when the type is initialised.
        return _singleton;
    }
    private static readonly NotificationCenter _singleton = new NotificationCenter();


    /// <summary>
    ///  添加订阅者。对象监听通知事件。
    /// </summary>
    /// <param name="observer">Observer.</param>
    /// <param name="name">Name.</param>
    /// <param name="callback">Callback.</param>
    public void addObserver(object observer, string name, NotifyEventHandler callback)
    {
        NotificationGroup notiGrp;
        if (_notiTable.ContainsKey(name))
        {
            notiGrp = _notiTable[name];
        }
        else
        {
            notiGrp = new NotificationGroup();
            _notiTable[name] = notiGrp;
        }

        // Adding the same observer again under one name chains the callback, so it then runs once
        // per add.
        if  (notiGrp.scPairs.ContainsKey(observer)) {
            notiGrp.scPairs[observer] += callback;
        } 
        else {
            notiGrp.scPairs[observer] = callback;
        }
    }


    /// <summary>
    /// 发布通知。这将立即将通知发送给观察者。
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="userInfo">User info.</param>
    public void postNotification(string name, Hashtable userInfo)
    {
        if (!_notiTable.ContainsKey(name))
        {
            return;
        }

        NotificationGroup notiGrp = _notiTable[name];
        if (notiGrp != null) {

            // All receivers get this one Notification, which holds the caller's Hashtable.
            Notification noti = new Notification();
            noti.userInfo = userInfo;
            // 转到主线程上执行
			Loom.QueueOnMainThread(() => {
				// 发送通知。
				// A copy, as an observer may add or remove observers while it is notified.
				foreach (NotifyEventHandler receiver in new List<NotifyEventHandler>(notiGrp.scPairs.Values)) {
					// The snapshot is taken when the queued action runs on the main thread, not
					// when posting. Observers removed in between are not called.
					receiver(noti);
				}
			});
        }
        
    }


	/// <summary>
	/// 移除一个观察者。
	/// </summary>
	/// <param name="observer">Observer.</param>
    public void removeObserver(object observer, string name)
    {
        if (!_notiTable.ContainsKey(name))
        {
            return;
        }

        NotificationGroup notiGrp = _notiTable[name];
        notiGrp.scPairs.Remove(observer);

        // Empty groups are dropped so later posts for this name return early.
        if (notiGrp.scPairs.Count == 0)
        {
            _notiTable.Remove(name);
        }

        
    }


	/// <summary>
	/// 移除一个观察者。
	/// </summary>
	/// <param name="observer">Observer.</param>
	public void removeObserver(object observer)
	{
		// Groups emptied here stay in the table, because removing keys while enumerating
		// _notiTable.Keys would throw InvalidOperationException.
		foreach (string key in _notiTable.Keys) {
			NotificationGroup notiGrp = _notiTable [key];
			notiGrp.scPairs.Remove (observer);
		}
	}
}
