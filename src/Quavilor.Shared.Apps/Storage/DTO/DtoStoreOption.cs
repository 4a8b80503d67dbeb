/*
 * Row of the options table keyed by IdOwner. The static constructor builds its cached SQL text
 * once, and the reader constructor maps DBNull columns to 0 and an empty string.
 */
using System.Data;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.Storage.DTO
{
    public class DtoStoreOption : BaseDto
    {
        public int IdOwner { get; set; }

        public string Value { get; set; }

        public static SqlCmdSyntax SqlCmdSyntax { get; private set; }

        static DtoStoreOption()
        {
            // true keeps IdOwner in INSERT and SET.
            SqlCmdSyntax = SqlCmdGenerator.Init(new DtoStoreOption(), "options", nameof(IdOwner), true);
        }

        protected override void FromDataReader(IDataReader reader)
        {
            IdOwner = TypeMappingsHelper.Int32Or(reader[nameof(IdOwner)]);
            Value = TypeMappingsHelper.StringOr(reader[nameof(Value)]);
        }

        public DtoStoreOption(IDataReader reader)
        {
            FromDataReader(reader);
        }

        public DtoStoreOption() { }
    }

}
