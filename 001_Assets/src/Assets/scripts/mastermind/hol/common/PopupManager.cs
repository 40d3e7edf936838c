/*
 * Opens, stacks and closes NGUI popups and overlays, and blocks input while callers hold tokens.
 * LoadPopup builds a panel under PopupContainer for each popup, with the shared overlay prefab as
 * child 0 and the mapped prefab as child 1. BringForward then lifts that panel and its nested
 * panels above everything shown before it. Open popups and active overlays share one counter:
 * PopupManagerActivated fires when it leaves zero, and PopupManagerDeactivated fires, with a depth
 * reset, when it returns there. Every dismissal goes through one private method that destroys the
 * container and decrements the counter at most once per component per frame, and LateUpdate clears
 * that guard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups.equipment;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.util;
using mastermind.hol.store;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.settings.model;
using UnityEngine;
using Logger = mastermind.core.util.Logger;


namespace Assets.scripts.mastermind.hol.common
{
    /// <summary>
    /// Being a MonoBehaviour lets it run the BringForward coroutines and the per-frame LateUpdate
    /// reset. The three containers below are serialized fields.
    /// </summary>
    public class PopupManager : MonoBehaviour, IPopupManager
    {
        public static IPopupManager Instance = null;
        public const string PopupLayer = "Popup UI";
        private const string PopupOverlayPrefab = "scenes/popups/OverlayPopupView";
        [SerializeField]
        public GameObject PopupContainer;
        [SerializeField]
        public GameObject OverlayContainer;
        [SerializeField]
        public UIPanel InputBlocker;
        /// <summary>
        /// Multicast delegate built by AddDismissCallback and RemoveDismissCallback. It is invoked
        /// once for each popup actually dismissed, before its object is destroyed.
        /// </summary>
        Action dismissPopupCallback;
        /// <summary>
        /// Per-token count of DisableInput calls not yet matched by EnableInput.
        /// </summary>
        DefaultDictionary<string, int> disableInputLookup = new DefaultDictionary<string, int>();
        /// <summary>
        /// Number of tokens whose count is above zero. The input blocker is shown while this is
        /// nonzero.
        /// </summary>
        int disableInputSemaphore;
        /// <summary>
        /// Count of open popup containers plus active overlays.
        /// </summary>
        int _popupShownSemaphore;
        const int _popupDepthIncAmount = 100;
        /// <summary>
        /// Depth given to the most recently brought-forward panel. Each BringForward adds 100, so a
        /// popup's nested panels have a 100-step band before they overlap the next popup.
        /// </summary>
        int _popupStartDepth;
        /// <summary>
        /// Times each intro code has been shown in this run of the manager. Unlike UserSettings'
        /// SceneIntroSessionCount, it is not persisted.
        /// </summary>
        private Dictionary<string, int> introPopupCountForSession = new Dictionary<string, int>();
        /// <summary>
        /// Whether each overlay container is currently counted in _popupShownSemaphore. Repeated
        /// LoadOverlay or HideOverlay calls for the same overlay therefore change the counter only
        /// once.
        /// </summary>
        DefaultDictionary<string, bool> _overlayTracker = new DefaultDictionary<string, bool>();
        /// <summary>
        /// Instance IDs already dismissed this frame. Destroy only takes effect at the end of the
        /// frame, so the object can still be found by GetComponentsInChildren until then; this
        /// guard stops a second Destroy and a second counter decrement.
        /// </summary>
        DefaultDictionary<int, bool> _destroyedThisFrame = new DefaultDictionary<int, bool>();

        public event PopupEventHandler PopupLoaded;
        public event PopupEventHandler OverlayLoaded;
        public event PopupEventHandler2 PopupManagerActivated;
        public event PopupEventHandler2 PopupManagerDeactivated;

        /// <summary>
        /// PopupManagerActivated fires only on the 0 to 1 transition.
        /// </summary>
        void IncPopupShownSemaphore()
        {
            if (_popupShownSemaphore == 0 && PopupManagerActivated != null)
            {
                PopupManagerActivated();
            }
            _popupShownSemaphore++;
        }

        /// <summary>
        /// Calls made at zero are ignored, so the counter never goes negative. On the 1 to 0
        /// transition the start depth resets, so the next popup again begins at depth 100, and then
        /// PopupManagerDeactivated is raised.
        /// </summary>
        void DecPopupShownSemaphore()
        {
            if (_popupShownSemaphore > 0)
            {
                _popupShownSemaphore--;

                if (_popupShownSemaphore == 0)
                {
                    _popupStartDepth = 0;
                    if (PopupManagerDeactivated != null)
                    {
                        PopupManagerDeactivated();
                    }
                }
            }
        }

        void IncOverlayShownSemaphore(string containerName)
        {
            if (!_overlayTracker[containerName])
                IncPopupShownSemaphore();
            _overlayTracker[containerName] = true;
        }

        void DecOverlayShownSemaphore(string containerName)
        {
            if (_overlayTracker[containerName])
                DecPopupShownSemaphore();
            _overlayTracker[containerName] = false;
        }

        /// <summary>
        /// InputBlocker must be set before DisableInput, EnableInput or InputEnabled are used,
        /// because they dereference it without this check.
        /// </summary>
        void Start()
        {
            if (InputBlocker == null)
                return;
            InputBlocker.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each direct child of PopupContainer is a popup's container panel, so its Transform
        /// serves both as the guard key and as the object destroyed.
        /// </summary>
        public void DismissAllPopups()
        {
            foreach (Transform trans in PopupContainer.transform)
                DismissPopup(trans, trans.gameObject);
        }

        public void DismissPopup<T>() where T : PopupView
        {
            DismissPopup(typeof(T));
        }

        /// <summary>
        /// Finds every component of type t under the container, inactive ones included, and
        /// destroys that component's parent object. When the view sits on the popup prefab's root,
        /// that parent is the _Container panel. All open popups of that type close, not just one.
        /// </summary>
        public void DismissPopup(Type t)
        {
            var comps = PopupContainer.GetComponentsInChildren(t, true);
            foreach (var c in comps)
            {
                DismissPopup(c, c.transform.parent.gameObject);
            }
        }

        /// <summary>
        /// Calls the dismiss callback, destroys the object and decrements the shown counter. Each
        /// of these happens at most once per component instance per frame.
        /// </summary>
        private void DismissPopup<T>(T t, GameObject gameObjectToDestroy)
            where T : Component
        {
            var id = t.GetInstanceID();
            if (!_destroyedThisFrame[id])
            {
                _destroyedThisFrame[id] = true;

                if (dismissPopupCallback != null)
                {
                    dismissPopupCallback();
                }

                Destroy(gameObjectToDestroy);
                DecPopupShownSemaphore();
            }
        }

        /// <summary>
        /// Tokens nest: DisableInput("a") twice and then DisableInput("b") leaves a=2, b=1 and the
        /// semaphore at 2, and input returns only after two EnableInput("a") calls and one
        /// EnableInput("b"). The blocker is activated and brought forward whenever the semaphore is
        /// exactly 1 after a call. That includes a repeat call with the only held token, which
        /// lifts the blocker above popups opened since.
        /// </summary>
        public void DisableInput(string token)
        {
            if (disableInputLookup[token] == 0)
            {
                disableInputSemaphore++;
            }
            disableInputLookup[token]++;
            if (disableInputSemaphore == 1)
            {
                InputBlocker.gameObject.SetActive(true);
                StartCoroutine(BringForward(InputBlocker));
            }
        }

        /// <summary>
        /// Counts are decremented before any check, so an unmatched call drives them negative, and
        /// the two errors are logged after the change. The depth resets only when no popups are
        /// shown as well; resetting while popups are open would place the next popup below them.
        /// </summary>
        public void EnableInput(string token)
        {
            disableInputLookup[token]--;
            if (disableInputLookup[token] == 0)
            {
                disableInputSemaphore--;
            }
            if (disableInputSemaphore == 0)
            {
                InputBlocker.gameObject.SetActive(false);
                if (_popupShownSemaphore == 0)
                {
                    _popupStartDepth = 0;
                }
            }

            if (disableInputLookup[token] < 0)
                Logger.Error("Enable Input called with token [" + token + "] without first calling disable input");

            if (disableInputSemaphore < 0)
                Logger.Error("Enable Input called with token [" + token + "] without first calling disable input");
        }

        /// <summary>
        /// Reads the blocker's active state in the hierarchy, not the semaphore.
        /// </summary>
        public bool InputEnabled
        {
            get { return !InputBlocker.gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Picks the last PopupView in hierarchy order, which is the one under the last container
        /// in sibling order. Returns true whenever any popup exists, even when CanDismiss is false
        /// and nothing closes, so the caller can treat the request as handled. Dismissing by type
        /// closes every popup of that type.
        /// </summary>
        public bool TryCloseLastPopup()
        {
            var popup = PopupContainer.GetComponentsInChildren<PopupView>(true).LastOrDefault();
            if (popup != null)
            {
                if (popup.CanDismiss)
                {
                    DismissPopup(popup.GetType());
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Routes by item type. Loot opens the loot view filtered to the item's category group,
        /// materials open the material popup with a one-unit PlayerItem built from the static id,
        /// and enchants open the enchant detail view. Any other type only logs an error.
        /// </summary>
        public void LoadItemPopup(IStaticItem staticItem)
        {
            if (staticItem.Type == ItemType.Loot)
            {
                var lootViewPopup = LoadPopup(Popups.LootView).GetComponent<LootView>();
                lootViewPopup.ShowItemsInLootCategory(staticItem.LootCategoryGroupId);
            }
            else if (staticItem.Type == ItemType.Material)
            {
                LoadMaterialPopup(new PlayerItem
                {
                    StaticId = staticItem.Id,
                    Quantity = 1
                });
            }
            else if (staticItem.Type == ItemType.ItemEnchants)
            {
                var itemEnchantDetailsView = LoadPopup<ItemEnchantDetailsView>(Popups.ItemEnchantDetailsView);
                itemEnchantDetailsView.Populate(staticItem);
            }
            else
            {
                Logger.Error("Unknown static item type [{0}] for item with id [{1}]", staticItem.Type, staticItem.Id);
            }
        }

        public void LoadMaterialPopup(PlayerItem material)
        {
            var materialPopupView = LoadPopup<MaterialPopupView>(Popups.Material);
            materialPopupView.LoadMaterial(material);
        }

        public void LoadEquipmentPopup(
            PlayerEquipment baseEquipment, PlayerEquipment newEquipment = null,
            EquipmentViewConfig equipmentViewConfig = null)
        {
            var equipmentPopupView = LoadPopup<EquipmentPopupView>(Popups.Equipment);
            var equipmentView = equipmentPopupView.EquipmentView;
            equipmentView.LoadEquipment(baseEquipment, newEquipment, equipmentViewConfig, true);
        }

        /// <summary>
        /// Uses the first T found under OverlayContainer, inactive ones included, and throws if
        /// none exists. Its container is the direct child named after the overlay's object plus
        /// "_Container"; if that child is missing, Find returns null and .gameObject throws. The
        /// counter is raised before the panel is shown, and only the first time for each container.
        /// </summary>
        public T LoadOverlay<T>() where T : Component, IOverlay
        {
            T overlay = OverlayContainer.GetComponentsInChildren<T>(true)[0];
            string containerName = overlay.gameObject.name + "_Container";

            IncOverlayShownSemaphore(containerName);

            GameObject newPanel = OverlayContainer.transform.Find(containerName).gameObject;
            UIPanel uiPanel = newPanel.GetComponent<UIPanel>();

            newPanel.SetActive(true);
            StartCoroutine(BringForward(uiPanel));
            overlay.Show();

            if (OverlayLoaded != null)
            {
                OverlayLoaded(overlay.gameObject);
            }

            return overlay;
        }

        /// <summary>
        /// The overlay counts as hidden immediately, while its container is deactivated only when
        /// Hide invokes the completion callback.
        /// </summary>
        public void HideOverlay<T>() where T : Component, IOverlay
        {
            var overlay = OverlayContainer.GetComponentsInChildren<T>(true)[0];
            string containerName = overlay.gameObject.name + "_Container";
            var container = OverlayContainer.transform.Find(containerName).gameObject;
            overlay.Hide(() =>
                {
                    container.SetActive(false);
                });

            DecOverlayShownSemaphore(containerName);
        }

        /// <summary>
        /// Two counters gate the intro: the persisted SceneIntroSessionCount counts sessions in
        /// which the code came up, and introPopupCountForSession counts shows in this session.
        /// Example with maxNumSessions 3, maxPerSession 1 and a stored 2: the first call this
        /// session makes the stored count 3, shows the popup and sets the session count to 1. A
        /// second call this session then fails the per-session check, and in the next session the
        /// stored 3 fails the session check.
        /// </summary>
        public bool LoadIntroPopup(string introCode, int maxNumSessions, int maxPerSession)
        {
            var dict = UserSettings.Instance.Settings.SceneIntroSessionCount;
            if (!dict.ContainsKey(introCode) || dict[introCode] < maxNumSessions)
            {
                if (!introPopupCountForSession.ContainsKey(introCode))
                {
                    IncrementCountTracker(introPopupCountForSession, introCode, 0);
                    IncrementCountTracker(dict, introCode, 1);
                    UserSettings.Instance.Settings.SceneIntroSessionCount = dict;
                }

                if (introPopupCountForSession[introCode] < maxPerSession)
                {
                    IncrementCountTracker(introPopupCountForSession, introCode, 1);
                    var errorPopupView = LoadPopup<ErrorPopupView>(Popups.Error);
                    errorPopupView.Populate(null, null, introCode, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A new key starts at the increment itself, so an increment of 0 creates a zero entry.
        /// LoadIntroPopup relies on this to mark a code as seen this session.
        /// </summary>
        void IncrementCountTracker(Dictionary<string, int> dict, string key, int increment)
        {
            if (!dict.ContainsKey(key))
            {
                dict.Add(key, increment);
            }
            else
            {
                dict[key] += increment;
            }
        }

        /// <summary>
        /// Load popup by name returning the instance of T
        /// </summary>
        public T LoadPopup<T>(Popups ePopup, bool reuseIfExists = false) where T : PopupView
        {
            var popupGameObject = LoadPopup(ePopup, reuseIfExists);
            // Throws if the loaded prefab has no T anywhere beneath it, inactive objects included.
            return popupGameObject.GetComponentsInChildren<T>(true)[0];
        }

        /// <summary>
        /// With reuseIfExists, an existing container named after the enum value is brought forward
        /// again without being counted twice. Otherwise a new container is built even if one with
        /// that name exists, and the counter rises once per container, matching the single
        /// decrement its dismissal makes. PopupMapping.Lookup throws KeyNotFoundException for an
        /// unmapped value.
        /// </summary>
        public GameObject LoadPopup(Popups ePopup, bool reuseIfExists = false)
        {
            UIPanel panel = null;
            GameObject popupObject = null;

            if (reuseIfExists)
            {
                // Transform.Find without a slash searches only the direct children of
                // PopupContainer.
                Transform popupContainer = PopupContainer.transform.Find(ePopup + "_Container");
                if (popupContainer != null)
                {
                    panel = popupContainer.gameObject.GetComponent<UIPanel>();
                    popupObject = popupContainer.GetChild(1).gameObject; // 0 is the overlay, 1 is the popup itself 
                }
            }

            if (panel == null)
            {
                // The overlay is added first so it becomes child 0, and the popup second as child
                // 1, which is the layout the reuse branch reads by index.
                panel = NGUITools.AddChild<UIPanel>(PopupContainer);
                panel.name = ePopup + "_Container";

                // 1. Install our overlay Prefab
                

                GameObject popupOverlayPrefab = Resources.Load<GameObject>(PopupOverlayPrefab);

                GameObject overlayPopup = NGUITools.AddChild(panel.gameObject, popupOverlayPrefab);

                // 2. Install our Prefab as a child of our UIPanel
                GameObject popupPrefab = Resources.Load<GameObject>(PopupMapping.Lookup[ePopup]);
                popupObject = NGUITools.AddChild(panel.gameObject, popupPrefab);
                // Every transform of the popup, inactive ones included, moves to the Popup UI
                // layer; the overlay keeps its prefab layer.
                int popupLayer = LayerMask.NameToLayer(PopupLayer);
                foreach (Transform child in popupObject.GetComponentsInChildren<Transform>(true))
                {
                    child.gameObject.layer = popupLayer;
                }
                IncPopupShownSemaphore();
            }

            // This runs on both paths, so a reused popup is raised above anything opened after it
            // was first shown.
            StartCoroutine(BringForward(panel));

            // PopupLoaded fires at once, one frame before the depth change.
            if (PopupLoaded != null)
            {
                PopupLoaded(popupObject);
            }

            return popupObject;
        }

        /// <summary>
        /// Waits a frame, then gives the container the next depth band and shifts every nested
        /// panel by the same offset, keeping their order within the popup. Example: a container at
        /// depth 0 with a child panel at 5, and _popupStartDepth at 200, ends up at 300 and 305.
        /// </summary>
        IEnumerator BringForward(UIPanel containerPanel)
        {
            // Wait one frame before bringing forward so that other popups have had a chance to init themselves
            // This stops a lot of the depth caching moving things in incorrect layers
            yield return null;

            // Move this to the front
            _popupStartDepth += _popupDepthIncAmount;
            UIPanel[] panels = containerPanel.GetComponentsInChildren<UIPanel>(true);
            int offset = _popupStartDepth - containerPanel.depth;

            containerPanel.depth = _popupStartDepth;

            // Move all children up along too
            for (int i = 0; i < panels.Length; i++)
            {
                UIPanel p = panels[i];
                // GetComponentsInChildren includes the container itself, which already has its new
                // depth.
                if (p != containerPanel)
                {
                    p.depth += offset;
                }
            }
        }

        public void AddDismissCallback(Action callback)
        {
            // Callbacks are shared by every dismissal rather than tied to one popup, and they stay
            // until removed.
            dismissPopupCallback += callback;
        }

        public void RemoveDismissCallback(Action callback)
        {
            dismissPopupCallback -= callback;
        }

        public GameObject GetPopupContainer()
        {
            return PopupContainer;
        }

        /// <summary>
        /// Depth the next BringForward will assign, provided none is already waiting for its frame.
        /// </summary>
        public int GetNextDepth()
        {
            return _popupStartDepth + _popupDepthIncAmount;
        }

        /// <summary>
        /// Runs after every Update of the frame, so the dismissal guard covers all calls made
        /// during it. Replacing the dictionary clears the guard.
        /// </summary>
        void LateUpdate()
        {
            if (_destroyedThisFrame.Count > 0)
            {
                _destroyedThisFrame = new DefaultDictionary<int, bool>();
            }
        }
    }
}
