/*
 * Base for rows that fill their own properties from an IDataReader.
 */
using System.Data;

namespace Quavilor.Shared.Apps.Storage.DTO
{
    public abstract class BaseDto
    {
        protected BaseDto() { }

        protected abstract void FromDataReader(IDataReader reader);
    }
}
