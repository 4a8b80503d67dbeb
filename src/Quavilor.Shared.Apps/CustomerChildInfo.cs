/*
 * Wraps a customer child record from the API client, turning its numeric customer and parent ids
 * into formatted customer numbers and keeping its title.
 */
namespace Quavilor.Shared.Apps
{
    public class CustomerChildInfo
    {
        public string CustomerNumber { get; private set; } = null!;
        public string ParentNumber { get; private set; } = null!;
        public string Title { get; private set; } = null!;

        internal CustomerChildInfo(ApiMgmt.Client.CustomerChild child)
        {
            CustomerNumber = RuntimeInfo.CreateCustomerNumber(child.CustomerId);
            ParentNumber = RuntimeInfo.CreateCustomerNumber(child.ParentId);
            Title = child.Title;
        }
    }
}
