using System;
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
    /// <summary>
    /// AppCustomUrl
    /// </summary>
    public abstract class AppCustomUrl
    {
        protected abstract string GetAppScheme();
        private string _uri;
        private Dictionary<string, string> _queryParamMap;

        public AppCustomUrl()
        {
            _uri = null;
            _queryParamMap = new Dictionary<string, string>();
        }

        public string AppUri
        { get { return _uri; } }
        public Dictionary<string, string> AppQueryParamMap
        { get { return _queryParamMap; } }

        /// <summary>
        /// 解析 Uri 字串。
        /// </summary>
        private void _parseUri()
        {
            Debug.Log(String.Format("AppCustomUrl::_parseUri: {0}", _uri));

            string preString = GetAppScheme() + "://";

            if (!_uri.StartsWith(preString))
            {
                Debug.LogWarning(String.Format("AppCustomUrl::_parseUri: Wrong Scheme! uri: {0}", _uri));
                return;
            }

            string paramString = _uri.Substring(preString.Length, _uri.Length - preString.Length);
            
            if (paramString.StartsWith("?"))
            {
                paramString = paramString.Substring(1);
                
                string[] paramStrings = paramString.Split('&');
                
                foreach(string str in paramStrings)
                {
                    string[] paramPair = str.Split('=');
                    
                    if (paramPair.Length == 2)
                    {
                        Debug.Log(String.Format("AppCustomUrl::_parseUri: {0}={1}", paramPair[0], paramPair[1]));
                        _queryParamMap[paramPair[0]] = paramPair[1];
                    }
                }
            }
        }

        /// <summary>
        /// 解析 App Custom Url。不同平台可能會有些不同。必須要實作個別平台的解析流程。
        /// </summary>
        public void ParseAppUrl()
        {
            #if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")){
                AndroidJavaObject joActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject joIntent = joActivity.Call<AndroidJavaObject>("getIntent");

                if (null == joIntent)
                {
                    Debug.Log("AppCustomUrl::ParseAppUrl: joIntent is null");
                    return;
                }

                string joAction = joIntent.Call<string>("getAction");
                
                if (joAction != "android.intent.action.VIEW")
                {
                    Debug.Log("AppCustomUrl::ParseAppUrl: joAction is not action.VIEW");
                    return;
                }

                AndroidJavaObject joData = joIntent.Call<AndroidJavaObject>("getData");

                if (null == joData)
                {
                    Debug.Log("AppCustomUrl::ParseAppUrl: joData is null");
                    return;
                }

                string uri = joData.Call<string>("toString");

                // in android, there will launch the main activity twice. This can be a workaround.
                if (!uri.Contains(".start://"))
                {
                    Debug.LogWarning(String.Format("AppCustomUrl::ParseAppUrl: uri is {0}", uri));
                    return;
                }
                
                _uri = uri;
                
                _parseUri();

                // 把 action 設定成 empty，就不會進入重新啟動遊戲流程。
                joIntent.Call<AndroidJavaObject>("setAction", string.Empty);
            }
            #else
            Debug.LogWarning("Not Definition!");
            #endif
        }

        /// <summary>
        /// 透過 ID 取得參數。需要主動呼叫 ParseAppUrl，並解析完遊戲才可正常的回傳。
        /// </summary>
        /// <returns>回傳 ID 相對應的 value</returns>
        /// <param name="id">ID</param>
        public string GetParamByID(string id)
        {
            if (_uri == null)
            {
                Debug.LogWarning("AppCustomUrl::ParseAppUrl: Need to call ParseAppUrl first!");
                return string.Empty;
            }

            if (_queryParamMap.ContainsKey(id))
            {
                return _queryParamMap[id];
            }

            return string.Empty;
        }
    }
}
