// Stand-in for the ad SDK's callback holder (global namespace): keeps the callback that the SDK calls
// when a rewarded video ends.

using System;

public class AdVedioCallBack
{
    private static AdVedioCallBack _instance;

    private Action<bool> _callback;

    public static AdVedioCallBack Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdVedioCallBack();
            }

            return _instance;
        }
    }

    public void SetCallback(Action<bool> callback)
    {
        _callback = callback;
    }

    internal void OnVideoEnded(bool finished)
    {
        var callback = _callback;
        _callback = null;
        callback?.Invoke(finished);
    }
}
