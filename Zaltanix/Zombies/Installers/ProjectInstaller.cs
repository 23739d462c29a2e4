/*
 * Binds the project-wide services. These are the in-app purchase settings, with the store product
 * ids picked for the running platform, plus analytics and the restart manager. It also binds a
 * native in-app system whose type is chosen by platform and created as a component on a new
 * GameObject.
 */
using System;
using UnityEngine;
using Zaltanix.Core.Analytics;
using zaltanix.inapp;
using zaltanix.kernel;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class ProjectInstaller : MonoInstaller
    {
        /// <summary>
        /// Retry settings and two product id lists, one per store, naming the same three products.
        /// </summary>
        public InAppSettings inAppSettings = new InAppSettings
        {
            initialRetryDelay = 2f,
            delayPerAditionalRetry = 2f,
            maxPurchaseTries = 3,
            enableLibraryLogs = true,
            googlePlayPublicKey = string.Empty,
            appStoreSkus = new[] { "com.zaltanix.zombies.gems_small", "com.zaltanix.zombies.gems_large", "com.zaltanix.zombies.starter_pack" },
            googlePlaySkus = new[] { "gems_small", "gems_large", "starter_pack" }
        };

        public override void InstallBindings()
        {
            // iPhone uses the App Store ids; every other platform, the editor included, uses the
            // Google Play ids.
            inAppSettings.currentSkus = Application.platform == RuntimePlatform.IPhonePlayer ? inAppSettings.appStoreSkus : inAppSettings.googlePlaySkus;

            Container.Bind<InAppSettings>().FromInstance(inAppSettings);
            Container.Bind<IAnalyticsProvider>().To<AnalyticsProvider>().AsSingle();
            Container.Bind<RestartManager>().AsSingle();
            Container.Bind<INativeInAppSystem>().To(NativeInAppSystemFor(Application.platform)).FromNewComponentOnNewGameObject().AsSingle();
        }

        /// <summary>
        /// Android maps to the Google Play type, iPhone to the App Store type and every other
        /// platform to the fallback type, so on the editor the ids are the Google Play ones while
        /// the system is the fallback.
        /// </summary>
        private static Type NativeInAppSystemFor(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return typeof(NativeInAppSystemGooglePlay);
                case RuntimePlatform.IPhonePlayer:
                    return typeof(NativeInAppSystemAppStore);
                default:
                    return typeof(NativeInAppSystemOther);
            }
        }
    }
}
