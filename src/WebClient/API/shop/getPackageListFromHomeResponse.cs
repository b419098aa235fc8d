/*
 * Reply of shop/get_package_list_from_home: a list of PackageInfo entries in package_list.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.shop {
	public class getPackageListFromHomeResponse : ApiStructBase {
		public List<PackageInfo> package_list;
	}
}
