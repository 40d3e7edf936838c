/*
 * Fills a grid of skill buttons for the currently selected leader hero. BattleSkillView instances
 * are pooled: four are created on register and more on demand, and they move between the unused
 * and used lists. A transform-to-view map lets the grid's sort comparer reach each cell's
 * equipment. On leader selection the previous cells go back to the pool, one cell is populated per
 * equipment item with an activatable skill, and a coroutine repositions the grid once the object
 * is active, ordering cells by slot as head, body, hand, foot. Unselecting the leader returns all
 * cells to the pool.
 */
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.equipment;
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleSkillsMediator : Mediator
    {
        /// <summary>
        /// Sort order of the cells; a slot type missing from this list gets index -1 and sorts
        /// first.
        /// </summary>
        private static readonly List<SlotType> SlotSortOrder = new List<SlotType> { SlotType.Head, SlotType.Body, SlotType.Hand, SlotType.Foot };
        /// <summary>
        /// Holds every created cell; the comparer assumes each grid child it receives is a key
        /// here.
        /// </summary>
        private readonly Dictionary<Transform, BattleSkillView> _bsLookup = new Dictionary<Transform, BattleSkillView>();
        private readonly List<BattleSkillView> _unusedSkillViews = new List<BattleSkillView>();
        private readonly List<BattleSkillView> _usedSkillViews = new List<BattleSkillView>();

        private UIGrid _grid;
        /// <summary>
        /// Resolved once from the injected view and then cached.
        /// </summary>
        private UIGrid Grid { get { return _grid ?? (_grid = View.GetComponent<UIGrid>()); } }

        private GameObject _cellPrefab;
        /// <summary>
        /// Loaded from Resources on first use and then reused for every cell.
        /// </summary>
        private GameObject CellPrefab { get { return _cellPrefab ?? (_cellPrefab = Resources.Load<GameObject>("scenes/battle/BattleSkillView")); } }

        [Inject] public LeaderSelectedSignal LeaderSelectedSignal { get; set; }
        [Inject] public LeaderUnselectedSignal LeaderUnselectedSignal { get; set; }
        [Inject] public BattleStartedSignal BattleStartedSignal { get; set; }
        [Inject] public BattleCompletedSignal BattleCompletedSignal { get; set; }
        [Inject] public BattleSkillsView View { get; set; }
        [Inject] public IBattleModel BattleModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            LeaderSelectedSignal.AddListener(OnLeaderSelected);
            LeaderUnselectedSignal.AddListener(OnLeaderUnSelected);

            Grid.onCustomSort = CustomGridSort;
            Grid.sorting = UIGrid.Sorting.Custom;
            // With hideInactive, pooled inactive cells take no place in the layout.
            Grid.hideInactive = true;

            // Four cells are created up front, and AddSkillView creates more if a hero needs them.
            CreateSkillView();
            CreateSkillView();
            CreateSkillView();
            CreateSkillView();
        }

        public override void OnRemove()
        {
            LeaderSelectedSignal.RemoveListener(OnLeaderSelected);
            LeaderUnselectedSignal.RemoveListener(OnLeaderUnSelected);
        }

        private void OnLeaderSelected(IBattleCharacter battleCharacter)
        {
            DisplayCharacterSkills(battleCharacter);
        }

        private void OnLeaderUnSelected(IHolBattleCharacter battleCharacter)
        {
            ClearSkills();
        }


        private int CustomGridSort(Transform x, Transform y)
        {
            var xBsv = _bsLookup[x];
            var yBsv = _bsLookup[y];

            // Both cells must already be populated, since the comparer reads their equipment slot.
            var xSlotType = xBsv.PlayerEquipment.StaticEquipment.Slot.Type;
            var ySlotType = yBsv.PlayerEquipment.StaticEquipment.Slot.Type;

            return SlotSortOrder.IndexOf(xSlotType).CompareTo(SlotSortOrder.IndexOf(ySlotType));
        }
        private void CreateSkillView()
        {
            var newSkillView = NGUITools.AddChild(View.gameObject, CellPrefab);
            var skillView = newSkillView.GetComponent<BattleSkillView>();

            _bsLookup[newSkillView.transform] = skillView;

            // The index is the total pool size, so the names run BattleSkillView0,
            // BattleSkillView1 and so on in creation order.
            skillView.name = string.Format("BattleSkillView{0}", _unusedSkillViews.Count + _usedSkillViews.Count);
            skillView.gameObject.SetActive(false);
            _unusedSkillViews.Add(skillView);
        }

        private void DisplayCharacterSkills(IBattleCharacter battleCharacter)
        {
            // The previous hero's cells go back to the pool first.
            ClearSkills();

            foreach (PlayerEquipment equipment in battleCharacter.BattleHeroConfig.Equipment)
            {
                // Equipment without an activatable skill gets a null, which AddSkillView skips.
                AddSkillView(battleCharacter, equipment, equipment.GetActivatableSkill());
            }

            // The coroutine waits frame by frame until this object is active in the hierarchy and
            // then repositions, so the sorting and hiding apply to the newly shown cells.
            ThreadHelper.Instance.StartCoroutine(WaitAndReposition(this));
        }

        private void AddSkillView(IBattleCharacter playerCharacter, PlayerEquipment playerEquipment, LeveledSkill leveledSkill)
        {
            if (leveledSkill == null)
                return;

            // The battle skill is matched by static id; if none matches, Populate receives null
            // and the button gets no stats.
            var battleSkill = playerCharacter.BattleSkills.Find(x => x.Skill.StaticId == leveledSkill.StaticId);

            if (_unusedSkillViews.Count == 0)
                CreateSkillView();

            // Cells are taken from the front of the unused list.
            BattleSkillView unusedView = _unusedSkillViews[0];
            _unusedSkillViews.RemoveAt(0);

            unusedView.Populate(battleSkill, playerEquipment);

            unusedView.gameObject.SetActive(true);
            _usedSkillViews.Add(unusedView);
        }

        private IEnumerator WaitAndReposition(BattleSkillsMediator battleSkillsMediator)
        {
            while (!battleSkillsMediator.gameObject.activeInHierarchy)
                yield return new WaitForEndOfFrame();

            battleSkillsMediator.Grid.Reposition();
        }

        private void ClearSkills()
        {
            // Reversing and then inserting each cell at the front keeps the original order at the
            // head of the unused list. For example, used [A,B,C] becomes [C,B,A], and the inserts
            // give A,B,C at the front, so the next selection reuses the same cells in the same
            // order.
            _usedSkillViews.Reverse();
            foreach (var skillView in _usedSkillViews)
            {
                skillView.gameObject.SetActive(false);
                _unusedSkillViews.Insert(0, skillView);
            }

            // Empties the used list now that every cell is back in the pool.
            _usedSkillViews.RemoveAll(x => true);
        }
    }
}
