/*
 * Point tables for tournaments: rainbow scores indexed 0 plain, 1 mixed; bomb scores indexed by
 * radius 0–3; fixed rocket and leftover-move scores.
 */
namespace Tournaments
{
	public class TournamentConstants
	{
		public const string FLY_EFFECT_MATCH3_NAME = "TournamentScoresSimpleCollectEffect";
	    
		public static int[] SCORES_BY_RAINBOW = new int[] { 25, 100 };
	    public static int[] SCORES_BY_BOMB = new int[] { 10, 20, 30, 40 };
		public const int SCORES_BY_ROCKET = 20;
		public static int SCORES_BY_LEFT_MOVE = 10;
	    
	    
		public const string SIX_SIGNS_FORMAT = "000000";
    }
}
