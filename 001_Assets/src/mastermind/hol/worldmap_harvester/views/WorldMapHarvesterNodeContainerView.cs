using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;

using strange.extensions.mediation.impl;

using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
	public class WorldMapHarvesterNodeContainerView : View
	{
		[SerializeField]
		public GameObject NodePrefab;

		internal Camera MapCamera;
		internal Camera UiCamera;

		//Node pooling
		private readonly List<WorldMapPlayerHarvesterNodeView> _nodes = new List<WorldMapPlayerHarvesterNodeView>();
		/// <summary>
		/// Active nodes occupy _nodes[0.._nodeIndex); inactive pooled nodes sit after them.
		/// ResetNode and GetNode both keep this split.
		/// </summary>
		private int _nodeIndex;

		// Counts the resets of each node so a pending fade-out can tell whether its node was
		// reset and reused while it waited.
		private readonly Dictionary<WorldMapPlayerHarvesterNodeView, int> _resetCounts = new Dictionary<WorldMapPlayerHarvesterNodeView, int>();

		public void Initialize(Camera mapCamera)
		{
			MapCamera = mapCamera;
			UiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		/// <summary>
		/// Reset the given node and add to the end of the list
		/// </summary>
		private void ResetNode(WorldMapPlayerHarvesterNodeView node)
		{
			// The activeSelf check stops a node reset twice (tween fade plus direct reset) from
			// decrementing _nodeIndex twice.
			if (node.gameObject.activeSelf)
			{
				int resetCount;
				_resetCounts.TryGetValue(node, out resetCount);
				_resetCounts[node] = resetCount + 1;
				node.gameObject.SetActive(false);
				// Parked off-screen so a reused node never flashes at its old spot before being
				// repositioned.
				node.gameObject.transform.position = new Vector3(-1000, -1000);
				// Moving the node to the end keeps inactive nodes after the active ones, so
				// GetNode can hand out _nodes[_nodeIndex].
				_nodes.Remove(node);
				_nodes.Add(node);
				_nodeIndex--;
			}
		}

		/// <summary>
		/// Reset all active nodes, fading them out first if tween is set
		/// </summary>
		public void ResetHarvesterNodes(bool isPvp, bool tween)
		{
			// Collected into a separate list first because ResetNode reorders _nodes, which would
			// break the foreach below.
			var activeNodes = new List<WorldMapPlayerHarvesterNodeView>();

			foreach (var node in _nodes)
			{
				// Only nodes of the requested mode are reset; nodes holding the other kind of
				// harvester are left alone.
				if ((!isPvp && node.PlayerHarvester != null) || (isPvp && node.PlayerHarvesterBattleListItem != null))
				{
					activeNodes.Add(node);
				}
			}

			foreach (var node in activeNodes)
			{
				if (tween)
				{
					if (isPvp)
					{
						RemoveHarvesterNode(node.PlayerHarvesterBattleListItem);
					}
					else
					{
						RemoveHarvesterNode(node.PlayerHarvester);
					}
				}
				else
				{
					ResetNode(node);
				}
			}
		}

		/// <summary>
		/// Retrieve an unused worldmap node view
		/// </summary>
		private WorldMapPlayerHarvesterNodeView GetNode()
		{
			// The pool is exhausted only when every node is in use; a new one is created and
			// initialised once, then reused.
			if (_nodeIndex == _nodes.Count)
			{
				_nodes.Add(NGUITools.AddChild(gameObject, NodePrefab).GetComponent<WorldMapPlayerHarvesterNodeView>());
				_nodes[_nodeIndex].Initalize(MapCamera, UiCamera, true);
			}

			_nodes[_nodeIndex].gameObject.SetActive(true);
			// Re-enabled here because RemoveHarvesterNode disables the button during the fade-out.
			_nodes[_nodeIndex].Button.enabled = true;
			return _nodes[_nodeIndex++];
		}

		/// <summary>
		/// Create the harvester node on the map
		/// </summary>
		/// <param name="tween">if false - nodes will not go through new-node tween animation</param>
		public WorldMapPlayerHarvesterNodeView CreateHarvesterNode(IPlayerHarvester playerHarvester, IStaticWorldLocation worldLocation, bool tween)
		{
			var nodeView = GetNode();
			nodeView.Populate(playerHarvester, worldLocation);
			SetNodeAlpha(nodeView.gameObject, tween);
			return nodeView;
		}

		private void SetNodeAlpha(GameObject go, bool tween)
		{
			if (tween)
			{
				var alpha = go.GetComponent<TweenAlpha>();
				if (alpha == null)
				{
					alpha = go.AddComponent<TweenAlpha>();
				}
				// Start from fully transparent so the fade-in is visible even on a reused node
				// left at alpha 1.
				alpha.value = 0;

				// Fades to alpha 1 over the tween, with the 1.5 passed as the last argument,
				// matching the wait in DestroyMine.
				TweenUtil.TweenAlpha(go, 1, 0.3f, 1.5f);
			}
			else
			{
				// Zero duration snaps the node straight to fully visible.
				TweenUtil.TweenAlpha(go, 1, 0);
			}
		}

		/// <summary>
		/// Fade out the node assigned to the given harvester
		/// </summary>
		private void RemoveHarvesterNode(PlayerHarvester playerHarvester)
		{
			var nodeView = GetNodeForHarvester(playerHarvester);

			if (nodeView != null)
			{
				// Disabled so the node cannot be tapped while it fades out.
				nodeView.Button.enabled = false;
				StartCoroutine(DestroyMine(nodeView));
			}
		}

		/// <summary>
		/// Fade out the node assigned to the given battle list item
		/// </summary>
		private void RemoveHarvesterNode(PlayerHarvesterBattleListItem battleListItem)
		{
			var nodeView = GetNodeForHarvester(battleListItem);

			if (nodeView != null)
			{
				nodeView.Button.enabled = false;
				StartCoroutine(DestroyMine(nodeView));
			}
		}

		private WorldMapPlayerHarvesterNodeView GetNodeForHarvester(PlayerHarvester playerHarvester)
		{
			// Matched by UniqueId, not reference, so a refreshed harvester object still finds its
			// node.
			return _nodes.FirstOrDefault(node => node.PlayerHarvester != null && node.PlayerHarvester.UniqueId == playerHarvester.UniqueId);

		}

		private WorldMapPlayerHarvesterNodeView GetNodeForHarvester(PlayerHarvesterBattleListItem battleListItem)
		{
			return _nodes.FirstOrDefault(node => node.PlayerHarvesterBattleListItem != null && node.PlayerHarvesterBattleListItem.UniqueId == battleListItem.UniqueId);
		}

		private IEnumerator DestroyMine(WorldMapPlayerHarvesterNodeView nodeView)
		{
			int startResetCount;
			_resetCounts.TryGetValue(nodeView, out startResetCount);

			//fade out
			TweenUtil.TweenAlpha(nodeView.gameObject, 0, 0.7f, .5f);

			// Waits long enough for the fade to finish before the node goes back to the pool.
			yield return new WaitForSeconds(1.5f);

			//reset node, unless it was already reset (and possibly reused) meanwhile
			int currentResetCount;
			_resetCounts.TryGetValue(nodeView, out currentResetCount);
			if (currentResetCount == startResetCount)
			{
				ResetNode(nodeView);
			}
		}
	}
}
