/*
 * On Start, records a startup memory marker and then creates a MainContext for this view, which it
 * keeps in the inherited context field.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.main
{
  public class MainBootstrap : ContextView 
  {
    protected void Start()
    {
      ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "MainBootstrap Start");
      context = new MainContext( this );
    }
  }
}
