/// <summary>
/// 通知的回调。Observers registered with NotificationCenter.addObserver are called with the posted
/// notification.
/// </summary>
public delegate void NotifyEventHandler(Notification noti);
