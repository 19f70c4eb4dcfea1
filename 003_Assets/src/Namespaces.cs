// Namespaces that files of the first commit name in a using but take no type from.
namespace AccountDataRenewal { }
namespace MainQuestCore { }
