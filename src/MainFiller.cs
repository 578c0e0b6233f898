/*
 * Draggable with only the base drag state and no extra behaviour.
 */
using UnityEngine;

public class MainFiller : DraggableBase
{
}
