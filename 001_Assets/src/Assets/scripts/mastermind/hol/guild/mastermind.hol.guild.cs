/*
 * A Unity component that, on Awake, builds a GuildContext tied to itself and stores it as its
 * context.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild
{
    class GuildBootstrap : strange.extensions.context.impl.ContextView
    {
        public GuildBootstrap()
        {

        }
        void Awake()
        {
            context = new GuildContext(this);
        }
    }
}
