/*
 * Pairs a code and a display name with a DI API BoDataServerTypes value and is read-only outside
 * the constructor. ToString returns Name, so list controls display the name.
 */
using SAPbobsCOM;

namespace SBO.DI.External.Model
{
    class ServerType
    {
        public string Code { get; private set; }
        public string Name { get; private set; }
        public BoDataServerTypes DataServerType { get; private set; }

        public ServerType(string code, string name, BoDataServerTypes dataServerTypes)
        {
            Name = name;
            DataServerType = dataServerTypes;
            Code = code;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
