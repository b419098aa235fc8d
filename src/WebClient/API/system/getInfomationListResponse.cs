/*
 * Reply of system/get_infomation_list: an InformationData list named informations.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.system {
	public class getInfomationListResponse : ApiStructBase {
		public List<InformationData> informations;
	}
}
