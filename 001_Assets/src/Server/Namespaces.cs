// Namespaces that files name in a using but take no type from.
namespace Inn.Base.Common.Struct { }
namespace Server.Common { }
namespace Server.Common.Spec { }
namespace Server.Data { }
namespace Server.Data.Item.Recipe { }
namespace Server.Data.Level { }
namespace Server.Data.Skill { }
namespace Server.Data.Spec { }
namespace Server.Data.Stage { }
