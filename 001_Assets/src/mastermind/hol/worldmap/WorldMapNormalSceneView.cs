/*
 * Holds one GameObject per act continent, in act order, and switches their active state.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.worldmap
{
    public class WorldMapNormalSceneView : View
    {
        [SerializeField]
        public List<GameObject> _actContinents;

        public void ShowOnlyContinentByActId(int id)
        {
            // Converts the 1-based act position into a list index: position 1 enables element 0,
            // and a position outside the list disables every continent.
            int enableId = id - 1;
            for (var i = 0; i < _actContinents.Count; i++)
            {
                ShowContinent(i, i == enableId);
            }
        }

        public void ShowAllContinents()
        {
            for (var i = 0; i < _actContinents.Count; i++)
            {
                ShowContinent(i, true);
            }
        }

        private void ShowContinent(int id, bool show)
        {
            // Null list entries are skipped.
            if (id >= 0 && id <= _actContinents.Count && _actContinents[id] != null)
            {
                _actContinents[id].SetActive(show);
            }
        }
    }
}
