/*
 * Parsed reply of roulette/get_roulette, carrying a single integer result field.
 */
using WebClient.Struct;

namespace WebClient.API.roulette {
	public class get_rouletteResponse : ApiStructBase {
		public int result;
	}
}
