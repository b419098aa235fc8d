/*
 * Data shapes only: a request pairing a friend id with an integer rank, and a response with a
 * result code and one ArenaUserPrevious.
 */
namespace WebClient.API.debug {
    public class createArenaPreviousRequest {
        public string friend_id;
        public int rank;
        public createArenaPreviousRequest( string friend_id, int rank )
        {
            this.friend_id = friend_id;
            this.rank = rank;
        }
    }

    public class createArenaPreviousResponse : WebClient.Struct.ApiStructBase {
        public int result;
        public WebClient.Struct.ArenaUserPrevious result_list;
    }
}
