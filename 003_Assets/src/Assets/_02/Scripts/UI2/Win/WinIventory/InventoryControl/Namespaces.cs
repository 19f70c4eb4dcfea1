// Namespaces that files name in a using but take no type from.
namespace Assets._02.Scripts.UI2.Win.WinIventory.InventoryControl { }
