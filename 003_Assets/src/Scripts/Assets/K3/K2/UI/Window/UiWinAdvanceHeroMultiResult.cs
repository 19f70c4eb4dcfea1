/*
 * Holds the list content used by the multi-hero advance result.
 */
using UnityEngine;

public class UiWinAdvanceHeroMultiResult : MonoBehaviour
{
    public AdvenceListContent ItemList;
}
