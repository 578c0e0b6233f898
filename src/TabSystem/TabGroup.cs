/*
 * Keeps the group's TabButtons and tracks which one is selected, so that choosing one can reset
 * the rest. Tabs join the list from the inspector or by calling Subscribe in their Awake. A
 * selection request from a non-interactable tab is ignored. Otherwise the tab becomes selected,
 * every other tab gets OnReset when resetting is on, and the chosen tab then gets OnSelect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TabSystem
{
    public class TabGroup : MonoBehaviour
    {
        /// <summary>
        /// Subscribe appends without checking, so a tab listed here and also registered in Awake
        /// appears twice and is reset twice.
        /// </summary>
        [SerializeField] private List<TabButton> _tabs;
        [SerializeField] private bool resetAllOnSelectOne = true;

        private TabButton _selectedTab;
        
        public void Subscribe(TabButton tab)
        {
            // Creates the list when nothing was serialized.
            _tabs ??= new List<TabButton>();
            
            _tabs.Add(tab);
        }
        
        public void OnTabEnter(TabButton tab)
        {
            
        }

        public void OnTabExit(TabButton tab)
        {
            
        }

        public void OnTabSelected(TabButton tab)
        {
            if (tab.NotInteractable)
            {
                return;
            }
            
            // Resetting comes first so the clicked tab ends up selected; the reset skips it.
            _selectedTab = tab;

            // With tabs A, B and C and B clicked, A and C get OnReset and then B gets OnSelect;
            // with this off, earlier selections keep their state.
            if (resetAllOnSelectOne)
            {
                ResetAllTabs();
            }
            
            tab.OnSelect();
        }

        private void ResetAllTabs()
        {
            foreach (var tab in _tabs)
            {
                // Compared by reference, so re-clicking the selected tab never resets it.
                if (tab == _selectedTab)
                {
                    continue;
                }
                
                tab.OnReset();
            }
        }

        /// <summary>
        /// Skips the interactable check and resets no other tabs.
        /// </summary>
        public void ForceSetSelectedTab(TabButton tab)
        {
            _selectedTab = tab;
            
            tab.OnSelect();
        }
    }
}
