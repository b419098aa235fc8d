/*
 * Reply of test/api_test: a result, a key, lists of ids and keys, one UserData and a CharacterData
 * list.
 */
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.test {
	public class apiTestResponse : ApiStructBase {
		public int result;
		public string key;
		public List<int> id_list;
		public List<string> key_list;
		public UserData test_obj;
		public List<CharacterData> test_objs;
	}
}
