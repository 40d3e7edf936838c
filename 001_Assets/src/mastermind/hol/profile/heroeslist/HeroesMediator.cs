/*
 * Keeps a floating power widget over each player hero in the town scene for the heroes list. On
 * the show signal, it hides the profile container and updates the power of heroes that already
 * have a widget. For the rest, it asks the town for the hero's scene transform and camera, then
 * creates, positions and registers a widget. An equip success refreshes one widget's power from
 * the data model. The widget map, keyed by hero static id, is shared by these handlers and by
 * OnRemove, which unregisters the widgets' in-app notifications.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.heroes;
using Assets.scripts.mastermind.hol.profile;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.main;
using mastermind.hol.net;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.profile.heroeslist
{
    class HeroesMediator : Mediator
    {
        
        [Inject]
        public HeroesView View { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public EquipSuccessSignal EquipSuccessSignal { get; set; }

        [Inject] 
        public HeroesShowHeroesSignal HeroesShowHeroesSignal { get; set; }

        [Inject]
        public TownGetPlayerHeroSceneTransformSignal TownGetPlayerHeroSceneTransformSignal { get; set; }

        [Inject]
        public TownGetCameraSignal TownGetCameraSignal { get; set; }
        
        /// <summary>
        /// An entry is added only at the end of the camera callback, so a hero whose transform
        /// comes back null gets no entry and is retried on the next show.
        /// </summary>
        private Dictionary<int, PowerWidgetView> powerWidgetList = new Dictionary<int, PowerWidgetView>();

        public override void OnRegister()
        {
            base.OnRegister();
            HeroesShowHeroesSignal.AddListener(OnShowHeroes);
            EquipSuccessSignal.AddListener(OnEquipSuccess);
        }

        public override void OnRemove()
        {
            HeroesShowHeroesSignal.RemoveListener(OnShowHeroes);
            EquipSuccessSignal.RemoveListener(OnEquipSuccess);

            // Teardown tolerates a data model with no hero list; widgets are reached through the
            // current heroes' static ids.
            if (RemoteDataModel.PlayerHeroList != null && RemoteDataModel.PlayerHeroList.Heroes != null)
            {
                foreach (var playerHero in RemoteDataModel.PlayerHeroList.Heroes)
                {
                    if (powerWidgetList.ContainsKey(playerHero.StaticId))
                    {
                        powerWidgetList[playerHero.StaticId].NotificationView.UnRegisterInAppNotification();
                    }
                }
            }

            base.OnRemove();
        }
        
        private void OnShowHeroes()
        {
            View.ProfileContainer.SetActive(false);

            foreach (PlayerHero hero in RemoteDataModel.PlayerHeroList.Heroes)
            {
                if (powerWidgetList.ContainsKey(hero.StaticId))
                {
                    // An existing widget only gets the new number; the name and transform set at
                    // creation are kept.
                    powerWidgetList[hero.StaticId].SetPower(hero.Power);
                }
                else
                {
                    TownGetPlayerHeroSceneTransformSignal.Dispatch(hero, (heroTransform) =>
                    {
                        if (heroTransform != null)
                        {
                            // The prefab is loaded from Resources and cloned under the view. Its
                            // local scale is reset to one because assigning transform.parent keeps
                            // world scale.
                            var powerWidgetPrefab = (GameObject)Instantiate(Resources.Load("scenes/heroes/PowerWidget"));
                            powerWidgetPrefab.transform.parent = View.transform;
                            powerWidgetPrefab.transform.localScale = new Vector3(1f, 1f, 1f);

                            var powerWidget = powerWidgetPrefab.GetComponent<PowerWidgetView>();

                            TownGetCameraSignal.Dispatch((townCam) =>
                            {
                                powerWidget.TownCamera = townCam;
                                powerWidget.SetPower(hero.StaticHero.DisplayName, hero.Power, heroTransform);

                                // Static ids 1, 2 and 3 each register their own notification
                                // channel; any other hero's widget registers none.
                                if (hero.StaticId == 1)
                                {
                                    powerWidget.NotificationView.RegisterInAppNotification(InAppNotificationManager.Hero1);
                                }
                                else if (hero.StaticId == 2)
                                {
                                    powerWidget.NotificationView.RegisterInAppNotification(InAppNotificationManager.Hero2);
                                }
                                else if (hero.StaticId == 3)
                                {
                                    powerWidget.NotificationView.RegisterInAppNotification(InAppNotificationManager.Hero3);
                                }

                                powerWidgetList.Add(hero.StaticId, powerWidget);
                            });
                        }
                    });
                }

            }
        }

        private void OnEquipSuccess(int playerHeroStaticId)
        {
            // A power update for a hero without a widget logs an error and then pauses the editor
            // through Debug.Break.
            if (powerWidgetList.ContainsKey(playerHeroStaticId))
            {
                powerWidgetList[playerHeroStaticId].SetPower(RemoteDataModel.GetPlayerHero(playerHeroStaticId).Power);
            }
            else
            {
                Logger.Error("tried to update power for hero: " + playerHeroStaticId + ", but did not exist in powerWidgetList dictionary!");
                Debug.Break();
            }
            
        }
    }
}
