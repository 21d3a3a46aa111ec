// Stand-in for the ULiteWebView web view: there is no view to show, so IsShow stays false until
// something shows one; onLoadingUrl is raised by whoever loads a page (the host part).
using System;
using UnityEngine;

namespace Jing.ULiteWebView
{
    public class ULiteWebView
    {
        static ULiteWebView instance;
        static ULiteWebView() { Host.WorldReset += () => instance = null; }
        public static ULiteWebView Ins => instance ?? (instance = new ULiteWebView());

        public Action<string> onLoadingUrl;
        public bool IsShow { get; private set; }
        public void Close() => IsShow = false;
    }
}
