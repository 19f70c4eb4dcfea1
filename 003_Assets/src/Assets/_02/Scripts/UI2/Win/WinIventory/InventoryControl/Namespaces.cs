// Namespaces that files of the first commit name in a using but take no type from.
namespace Assets._02.Scripts.UI2.Win.WinIventory.InventoryControl { }
