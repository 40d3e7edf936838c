using System;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// Marks a table list of HolDataModel with the interface its rows are looked up by and the
    /// name of the table that holds them in the static-data file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HolInterfaceMapping : Attribute
    {
        public HolInterfaceMapping()
        {
        }

        public HolInterfaceMapping(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        public Type InterfaceType { get; private set; }

        public string TableName { get; set; }
    }
}
