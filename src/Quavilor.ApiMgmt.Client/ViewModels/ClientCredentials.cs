/*
 * Holds the customer's identifiers; only ParentNumber can change after construction, and BaseVM
 * reads the other two.
 */
namespace Quavilor.ApiMgmt.Client.ViewModels
{
	public class ClientCredentials
	{
		public string ParentNumber { get; set; }
		public string CustomerNumber { get; private set; }
		public string LicenseNumber { get; private set; }

		public ClientCredentials(string parentNumber, string customerNumber, string licenseNumber)
		{
			ParentNumber = parentNumber;
			CustomerNumber = customerNumber;
			LicenseNumber = licenseNumber;
		}
	}
}
