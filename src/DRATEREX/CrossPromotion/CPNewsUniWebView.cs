/*
 * Supplies the news page URL to the shared web view base class and reacts to messages sent from
 * the page. Video taps are only logged. Link taps are logged and routed through the parents lock
 * before the link opens in the external browser. The link's raw message travels through the lock
 * as a custom argument under the key url, and ParentsLockTapCallback reads it back from there.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Base;
using DPParentsLock;
using UnityEngine.Events;
using System;

namespace DRATEREX.CrossPromotion
{
    public class CPNewsUniWebView : CPUniWebView, IInitializable
    {
        //Request URL from backend
        public override string SetURLAdresssforWebView()
        {
            // Reads straight from CPDataManager.Data, so the data must be loaded; CPNewsManager
            // calls Initialize only when the data is remote.
            return CrossPromotion.Data.CPDataManager.Data.newsPage.newsPageURL;
        }

        public override void Initialize()
        {
            urlAddress = SetURLAdresssforWebView();
        }

        public override void ShowWebView()
        {
            base.ShowWebView();
        }

        public override void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            base.OnMessageReceived(webView, message);

            // Both handled paths expect a TileID argument in the message and pass it on as the
            // analytics parameter.
            if (message.path == "NewsPageVideoTap")
            {   
                string eventname = "NewsPage_VideoTap";
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("TileID", message.args["TileID"]);
                DPAnalytics.LogEventFlurry(eventname, dicParams);
            }
            else if (message.path == "NewsPageLinkTap")
            {
                OnMessageBuy(webView, message.rawMessage);
                string eventname = "NewsPageLinkTap";
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("TileID", message.args["TileID"]);
                DPAnalytics.LogEventFlurry(eventname, dicParams);
            }
        }

        void OnMessageBuy(UniWebView webView, System.Object Url)
        {
            Dictionary<string, System.Object> dicParams = new Dictionary<string, System.Object>();
            dicParams.Add("url", Url);

			DPParentsLockManager.Show(ParentsLockTapCallback, true, false, dicParams);
            // The page is hidden with a fade over 0.3 seconds while the parents lock is up.
            webView.Hide(true, UniWebViewTransitionEdge.None, 0.3f);
        }
        void ParentsLockTapCallback(bool ageVerificationSucceed, Dictionary<string, System.Object> customArguments)
        {
             if (ageVerificationSucceed)
            {
                DPParentsLockManager.ForceParentLockToClose();
                System.Object rawMessage;
                customArguments.TryGetValue("url", out rawMessage);
				var Url = rawMessage as string;
                // The URL is the text after the first Url= marker. For a raw message a&Url=b,
                // split[1] is b.
                var split = Url.Split(new string[] { "Url=" }, StringSplitOptions.None);
                
                if (rawMessage != null)
                {
                    ShowWebView(0);
                    Application.OpenURL(split[1]);
                }
                else
                {
					ShowWebView(0.3f);
				}
            }
            else
            {
                // A failed check only shows the page again and opens nothing.
                ShowWebView(0);
            }
        }
    }
}
