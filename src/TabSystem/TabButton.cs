/*
 * A clickable UI tab that passes pointer clicks, enters and exits to its TabGroup and exposes
 * UnityEvents that the group fires when the tab is selected or reset. In Awake it registers itself
 * with its group, if one is assigned, and then raises onStart. Selection always goes through the
 * group, which ignores the tab once it is marked non-interactable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TabSystem
{
    public class TabButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TabGroup tabGroup;
        [SerializeField] private UnityEvent onStart;
        [SerializeField] private UnityEvent onSelect;
        [SerializeField] private UnityEvent onReset;
        /// <summary>
        /// Once true, the group drops every selection request from this tab; at runtime only
        /// SetAsNotInteractable sets it, and nothing clears it.
        /// </summary>
        [SerializeField] private bool notInteractable;
        [SerializeField] private UnityEvent onInteractionDisabled;

        public bool NotInteractable => notInteractable;
        
        public void SubscribeOnStart(UnityAction action) => onStart.AddListener(action);
        public void UnsubscribeOnStart(UnityAction action) => onStart.RemoveListener(action);

        public void SubscribeOnClick(UnityAction action) => onSelect.AddListener(action);
        public void UnsubscribeOnClick(UnityAction action) => onSelect.RemoveListener(action);
        
        public void SubscribeOnReset(UnityAction action) => onReset.AddListener(action);
        public void UnsubscribeOnReset(UnityAction action) => onReset.RemoveListener(action);
        
        /// <summary>
        /// Registration happens only for a group set in the inspector; a group assigned later
        /// through SetTabGroup never adds this tab to its list.
        /// </summary>
        public void Awake()
        {
            if (tabGroup != null)
            {
                tabGroup.Subscribe(this);
            }
            
            // Listeners added through SubscribeOnStart after Awake has run miss this single
            // invocation.
            onStart?.Invoke();
        }
        
        /// <summary>
        /// Takes the same path as a click, so a non-interactable tab stays unselected.
        /// </summary>
        public void Select()
        {
            tabGroup.OnTabSelected(this);
        }

        /// <summary>
        /// Called by the group on every other tab when resetting is enabled and a different tab is
        /// selected.
        /// </summary>
        public void OnReset() => onReset?.Invoke();
        
        public void OnSelect() => onSelect?.Invoke();

        public void OnEnter()
        {
            
        }

        public void OnInteractionDisabled() => onInteractionDisabled?.Invoke();

        public void OnPointerClick(PointerEventData eventData)
        {
            tabGroup.OnTabSelected(this);
        }

        /// <summary>
        /// Enter and exit are only forwarded; the group's handlers for them currently do nothing.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            tabGroup.OnTabEnter(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            tabGroup.OnTabExit(this);
        }

        public void SetTabGroup(TabGroup tabGroup)
        {
            this.tabGroup = tabGroup;
        }

        /// <summary>
        /// Fires onInteractionDisabled right away so listeners can show the disabled state.
        /// </summary>
        public void SetAsNotInteractable()
        {
            notInteractable = true;
            OnInteractionDisabled();
        }
    }
}
