/*
 * Builds one titled section of affix rows inside an NGUI table, and can refresh the section or
 * tear it down. The constructor takes two hidden prefabs plus callbacks. One callback fetches a
 * hero's affix providers, one fills a new row with grouped description text, and an optional one
 * refreshes a row from its model. Draw clones a spacer, the header and one row per grouped entry
 * into the table, recording each row with its model. Update replays the refresh callback over
 * those pairs, and Reset destroys every clone.
 */
using System;
using System.Collections.Generic;
using mastermind.gamedata.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.profile.heroprofile.DetailsViews
{
    class ProfileDetailsStatsViewBase<TModel, TView> : IProfileDetailsStatsView
        where TModel : IAffixProvider
        where TView : Component
    {
        private readonly UILabel _headerPrefab;
        private readonly TView _detailsPrefab;

        private readonly Func<IRemoteDataModel, int, IEnumerable<TModel>> _dataProvider;
        private readonly Action<TView, string> _initFunc;
        private readonly Action<TView, TModel> _updateFunc;

        private GameObject _headerGameObject;
        private GameObject _spacerGameObject;
        /// <summary>
        /// Each drawn row view is paired with the model from its group; Update and Reset work only
        /// on these pairs, never on the prefabs.
        /// </summary>
        protected PairList<TView, TModel> _detailGameObjects = new PairList<TView, TModel>();

        public ProfileDetailsStatsViewBase(UILabel headerPrefab, TView detailsPrefab, Func<IRemoteDataModel, int, IEnumerable<TModel>> getPlayerStatsAffixesFunc, Action<TView, string> setAffixFunc, Action<TView, TModel> updateAffixFunc = null)
        {
            _headerPrefab = headerPrefab;
            // The prefabs stay inactive so they never show in the table themselves; every clone is
            // activated explicitly after AddChild.
            _headerPrefab.gameObject.SetActive(false);
            _detailsPrefab = detailsPrefab;
            _detailsPrefab.gameObject.SetActive(false);

            this._dataProvider = getPlayerStatsAffixesFunc;
            this._initFunc = setAffixFunc;
            _updateFunc = updateAffixFunc;
        }

        public void Reset()
        {
            _headerPrefab.gameObject.SetActive(false);
            _detailsPrefab.gameObject.SetActive(false);
            if (_headerGameObject != null)
            {
                _Destroy(_headerGameObject);
                _headerGameObject = null;
            }

            if (_spacerGameObject != null)
            {
                _Destroy(_spacerGameObject);
                _spacerGameObject = null;
            }

            // Rows are destroyed and then the list is cleared, so a later Update or Draw never
            // touches views that are being destroyed.
            _detailGameObjects.ForEach(x => _Destroy(x.Key.gameObject));
            _detailGameObjects.Clear();
        }

        private void _Destroy(GameObject go)
        {
            // Deactivating first hides the object at once, because GameObject.Destroy only takes
            // effect at the end of the frame.
            go.SetActive(false);
            GameObject.Destroy(go);
        }

        public void Update()
        {
            // Without a refresh callback, Update does nothing.
            if (_updateFunc != null)
            {
                foreach (var pair in _detailGameObjects)
                {
                    _updateFunc(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Draw expects a prior Reset: a second call overwrites the header and spacer references,
        /// so Reset would then remove only the latest pair.
        /// </summary>
        public void Draw(IRemoteDataModel remoteDataModel, int playerHeroStaticId, IBattleCharacter battleCharacter, UITable table, GameObject spacerPrefab)
        {
            var dataList = _dataProvider(remoteDataModel, playerHeroStaticId);

            if (dataList != null)
            {
                // When GuildStore is null, null item ranks are passed to the grouping.
                var groupedList = AffixDescriptionUtil.GroupAffixDescriptions(dataList, battleCharacter, remoteDataModel.GuildStore != null ? remoteDataModel.GuildStore.ItemRanks : null);

                // With no grouped entries, nothing is added, not even the spacer or header, so an
                // empty section leaves no gap in the table.
                if (groupedList.Count > 0)
                {
                    _spacerGameObject = NGUITools.AddChild(table.gameObject, spacerPrefab);
                    _spacerGameObject.gameObject.SetActive(true);

                    _headerGameObject = NGUITools.AddChild(table.gameObject, _headerPrefab.gameObject);
                    _headerGameObject.gameObject.SetActive(true);

                    foreach (var pairItem in groupedList)
                    {
                        var go = NGUITools.AddChild(table.gameObject, _detailsPrefab.gameObject);
                        go.gameObject.SetActive(true);
                        var component = go.GetComponent<TView>();
                        // Item2 of each group is the model kept for Update; Item1 is the text
                        // handed to the init callback.
                        _detailGameObjects.Add(component, pairItem.Item2);
                        
                        if (_initFunc != null)
                        {
                            _initFunc(component, pairItem.Item1);
                        }
                    }
                }
            }
        }
    }
}
