// Stand-in for the game server: the spec tables it computes answers from, read from Resources/ as the client reads them.
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.Spec;

namespace GameServer
{
    public partial class Server
    {
        private InnManagementSpecManager innManagementSpec;

        private InnManagementSpecManager InnManagementSpec
        {
            get { return innManagementSpec ?? (innManagementSpec = new InnManagementSpecManager(Table<InnManagementSpec>(SharedConstants.SpecName_InnManagementSpec))); }
        }

        private static SpecLoader<T> Table<T>(string name) where T : new()
        {
            return new SpecLoader<T>(name, true);
        }
    }
}
