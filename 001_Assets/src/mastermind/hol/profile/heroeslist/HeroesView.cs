/*
 * Exposes the profile container object that HeroesMediator hides when the heroes list is shown.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.profile.heroeslist
{
    public class HeroesView : View
    {
        [SerializeField]
        public GameObject ProfileContainer;
    }
}
