/*
 * Lays out the top navigation bar for each screen state. A table built in OnRegister lists the
 * left and right widgets for each state. On each state signal, those widgets are packed inward
 * from the container edges with fixed padding, and every other known widget is sent to y = 100 at
 * the x that WidgetUtil.GetX returns. A state may name a parent: entering it records it on the
 * parent, and a later request for the parent shows that child's layout instead. A change in
 * container width lays out the current state again.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.nav.topbar
{
	public class NavTopBarMediator : Mediator
	{
		[Inject] public NavTopBarView View {get;set;}
		[Inject] public NavTopBarStateSignal NavTopBarStateSignal {get;set;}

		/// <summary>
		/// Holds the last requested state even when a parent's recorded child supplied the layout.
		/// </summary>
		private NavTopBarState _currentState;
		private Dictionary<NavTopBarState, TopBarConfig> _configs;
		/// <summary>
		/// Every widget named in any config, each listed once, so widgets missing from the chosen
		/// state can be moved away.
		/// </summary>
		private List<UIWidget> _allWidgets;
		/// <summary>
		/// Cached container width; OnContainerWidthChange refreshes it before laying out again.
		/// </summary>
		private float containerWidth;
		/// <summary>
		/// Gap, in widget units, placed before each widget as it is packed from an edge.
		/// </summary>
		private float padding = 15;

		public NavTopBarMediator()
		{
		}

		public override void OnRegister()
		{
			// The lists hold the view's widget references, so View must already be injected here.
			_configs = new Dictionary<NavTopBarState, TopBarConfig>
			{
				{
					NavTopBarState.None,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget>
						{
						},
						RightWidgets = new List<UIWidget>
						{
						}
					}
				},
				{
					NavTopBarState.Home,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.Settings,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.Experience,
							View.Energy
						},
					}
				},
				{ 
					NavTopBarState.WorldMap,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.PlayerPower,
							View.Energy
						},
					}
				},
				{
					NavTopBarState.Fight,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.Energy
						},
					}
				},
				{
					NavTopBarState.FightPvE,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.PlayerPower,
							View.Energy
						},
						Parent = NavTopBarState.Fight
					}
				},
                {
                    NavTopBarState.FightElite,
                    new TopBarConfig
                    {
                        LeftWidgets = new List<UIWidget>
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.PlayerPower,
                            View.Spirit
						},
                        Parent = NavTopBarState.Fight
                    }
                },
				{
					NavTopBarState.FightPvP,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.Trophies,
							View.Stamina
						},
						Parent = NavTopBarState.Fight
					}
				},
				{
					NavTopBarState.Items,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.Energy
						},
					}
				},
				{
					NavTopBarState.Guild,
					new TopBarConfig()
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.Energy
						},
					}
				},
				{ 
					NavTopBarState.GuildStore,
					new TopBarConfig()
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency, 
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.PersonalGuildCurrency,
							View.Energy
						},
					}
				},
                { 
					NavTopBarState.GuildStoreRestock,
					new TopBarConfig()
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency, 
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget> 
						{
							View.GuildRestockCurrency,
	                        View.Energy
						},
					}
				},
				{
					NavTopBarState.Harvester,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget>
						{
							View.PlayerPower,
							View.HarvesterAttempts
						}
					}
				},
				{
					NavTopBarState.RaidBoss,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget> 
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
                        RightWidgets = new List<UIWidget> 
						{
							View.PlayerPower,
							View.RaidbossEnergy
						}
					}
				},
                {
                    NavTopBarState.PersonalRaidBoss,
                    new TopBarConfig
                    {
                        LeftWidgets = new List<UIWidget>
                        {
                            View.BackButton,
                            View.SoftCurrency,
                            View.HardCurrency
                        },
                        RightWidgets = new List<UIWidget>
                        {
                            View.PlayerPower,
                            View.PersonalBossAttempts
                        }
                    }
                },
				{
					NavTopBarState.Heroes,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget>
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget>
						{
							View.PlayerPower,
							View.Energy
						}
					}
				},
				{
					NavTopBarState.Events,
					new TopBarConfig
					{
						LeftWidgets = new List<UIWidget>
						{
							View.BackButton,
							View.SoftCurrency,
							View.HardCurrency
						},
						RightWidgets = new List<UIWidget>
						{
							View.PlayerPower,
							View.Energy
						}
					}
				},
                {
                    NavTopBarState.Koh,
                    new TopBarConfig
                    {
                        LeftWidgets = new List<UIWidget>
                        {
                            View.BackButton,
                            View.SoftCurrency,
                            View.HardCurrency
                        },
                        RightWidgets = new List<UIWidget>
                        {
                            View.PlayerPower,
                            View.KohEnergy,
                        }
                    }
                },
			};

			NavTopBarStateSignal.AddListener(OnNavTopBarSignal);
			// The view's own widget is the container; its width defines the edges that both sides
			// pack against.
			UIWidget container = View.GetComponent<UIWidget>();
			containerWidth = container.width;
			container.onChange += OnContainerWidthChange;
			// HashSet drops repeats; for example, SoftCurrency appears in most configs but ends up
			// in _allWidgets once.
			HashSet<UIWidget> allWidgets = new HashSet<UIWidget>();
			_configs.Values.ForEach(x =>
			{
				x.LeftWidgets.ForEach(y => { allWidgets.Add(y); });
				x.RightWidgets.ForEach(y => { allWidgets.Add(y); });
			});
			_allWidgets = allWidgets.ToList();
			// Shows the Home layout at start. This happens only if Home differs from
			// _currentState's default value, because of the equality check.
			OnNavTopBarSignal(NavTopBarState.Home);
		}

		public override void OnRemove()
		{
			// Only the state listener is removed here; the container onChange handler added in
			// OnRegister stays attached.
			NavTopBarStateSignal.RemoveListener(OnNavTopBarSignal);
			_configs = null;
		}

		private void OnNavTopBarSignal(NavTopBarState newState)
		{
			// A repeated request for the same state does nothing, so a relayout needs
			// _currentState changed first, as OnContainerWidthChange does.
			if(_currentState != newState)
			{
				_currentState = newState;
				TopBarConfig conf = _configs[newState];
				// Entering a child overwrites its parent's LastChild; LastChild is never cleared,
				// so the parent keeps pointing to the most recent child.
				if(conf.Parent != NavTopBarState.None)
				{
					_configs[conf.Parent].LastChild = newState;
				}
				else if(conf.LastChild != NavTopBarState.None)
				{
					// For example, after FightPvE is entered, a request for Fight (whose config
					// sets no Parent) uses FightPvE's widget lists.
					conf = _configs[conf.LastChild];
				}
                Dictionary<UIWidget, Vector2> widgetPositions = new Dictionary<UIWidget, Vector2>();
                // Starts at the left edge; x values run from -containerWidth/2 to
                // +containerWidth/2 around the container's center.
                float x = (-1) * containerWidth * 0.5f;
				conf.LeftWidgets.ForEach(w => 
				{
                    // Worked example: with width 600 and padding 15, a 40-wide widget centers at
                    // -300+15+20 = -265, and x moves to -245. A following 60-wide widget then
                    // centers at -245+15+30 = -200.
                    widgetPositions[w] = new Vector2(x + padding + w.width * 0.5f, 0);
					x = widgetPositions[w].x + w.width * 0.5f;
				});
				List<UIWidget> rw = new List<UIWidget>(conf.RightWidgets);
				// The list is reversed so the last right widget sits at the right edge and the
				// list order reads left to right on screen.
				rw.Reverse();
				x = containerWidth * 0.5f;
				rw.ForEach(w => 
				{
                    // Worked example: with width 600, a 50-wide widget centers at 300-25-15 = 260,
                    // and x moves to 235. The next 80-wide widget centers at 235-40-15 = 180.
                    widgetPositions[w] = new Vector2(x - w.width * 0.5f - padding, 0);
					x = widgetPositions[w].x - w.width * 0.5f;
				});
				// Compares against conf, which may be the child's config chosen above. Widgets not
				// shown keep the x from WidgetUtil.GetX and move to y = 100.
				_allWidgets.Where(w => !conf.RightWidgets.Contains(w) && !conf.LeftWidgets.Contains(w)).ForEach(w => 
				{
					widgetPositions[w] = new Vector2(WidgetUtil.GetX(w), 100);
				});
                View.MoveWidgets(widgetPositions);
			}
		}
			
		/// <summary>
		/// Width changes from the container's onChange lead here.
		/// </summary>
		private void OnContainerWidthChange()
		{
            containerWidth = View.GetComponent<UIWidget>().width;
            //refresh
            NavTopBarState cs = _currentState;
            // Clearing _currentState gets past the equality check so the same state is laid out
            // again. If the saved state is None, the check still matches and nothing is laid out.
            _currentState = NavTopBarState.None;
            OnNavTopBarSignal(cs);
		}
			
		/// <summary>
		/// One bar arrangement: widgets packed from the left edge, widgets packed from the right
		/// edge, and the optional parent/child link.
		/// </summary>
		private class TopBarConfig
		{
			public List<UIWidget> LeftWidgets;
			public List<UIWidget> RightWidgets;
			/// <summary>
			/// When this is not None, entering this state records it as the parent's LastChild.
			/// </summary>
			public NavTopBarState Parent;
			/// <summary>
			/// Set only on parent configs; a request for the parent then uses this child's config.
			/// </summary>
			public NavTopBarState LastChild;
		}
	}        
}
