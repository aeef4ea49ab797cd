/*
 * Keeps the running MainActivity in a static field so that code with no activity reference can
 * reach it or start other activities through it. SetMainActivity must run first, because
 * StartActivity dereferences the field.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Shared.Exceptions;
using Shared.Bridge;
using RalneRa.WebNativeBridge;
using Shared.NativeInterfaces;
using Android.Content.PM;
using Android.Graphics;
using Autofac;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Gms.Auth.Api;
using Plugin.InAppBilling;
using Shared.Services.Models;
using Newtonsoft.Json;

namespace RalneRa
{
    public static class ActivityHandler
    {
        static MainActivity activity;

        public static void SetMainActivity(MainActivity mainActivity)
        {
            // Each call replaces the field, so the last activity to call this wins.
            activity = mainActivity;
        }

        public static void StartActivity(Intent intent)
        {
            activity.StartActivity(intent);
        }

        public static MainActivity MainActivity => activity;

        static int requestCode = 10;
    }
}
