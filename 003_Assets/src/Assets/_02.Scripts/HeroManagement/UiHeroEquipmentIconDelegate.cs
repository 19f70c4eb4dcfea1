/*
 * Callback type for a pressed equipment icon, telling whether the press was long.
 */
namespace Assets._02.Scripts.HeroManagement
{
    public delegate void UiHeroEquipmentIconDelegate(UiHeroEquipmentIcon icon, bool isLongPress);
}
