namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Members take implicit values 0 upward, so inserting or reordering shifts every later mission
    /// type's number.
    /// </summary>
    public enum MissionDailyType
    {
        /// <summary>
        /// 특정곡 클리어 (S,A,B,C)
        /// </summary>
        MUSIC_CLEAR,

        /// <summary>
        /// Easy 노래 클리어 (등급상관없이 클리어만 하면 됨)
        /// </summary>
        MUSIC_EASY_CLEAR,

        /// <summary>
        /// Normal 노래 클리어 (등급상관없이 클리어만 하면 됨)
        /// </summary>
        MUSIC_NORMAL_CLEAR,

        /// <summary>
        /// Hard 노래 클리어 (등급상관없이 클리어만 하면 됨)
        /// </summary>
        MUSIC_HARD_CLEAR,

        /// <summary>
        /// 스코어 얻기
        /// </summary>
        TAKE_SCORE,

        /// <summary>
        /// 응원곡 시간 소모(초)
        /// </summary>
        CONSUME_RHYTHM_POINT,

        /// <summary>
        /// 카드 강화에 R소모 다이아 쓰기
        /// </summary>
        CONSUME_DIAMOND,
        
        /// <summary>
        /// These three have no summary; they still occupy consecutive values between
        /// CONSUME_DIAMOND and GET_CARD_TARGET_GRADE_S.
        /// </summary>
        BUY_CARD_NORMAL,
        BUY_CARD_PREMIUM,
        TRY_CARD_INTENSIFY,
        
		/// <summary>
		/// 카드 0레벨 특정곡 S등급 클리어
		/// </summary>
		GET_CARD_TARGET_GRADE_S,

		/// <summary>
		/// 카드 0레벨 특정곡 A등급 클리어
		/// </summary>
		GET_CARD_TARGET_GRADE_A,

		/// <summary>
		/// 카드 0레벨 특정곡 B등급 클리어
		/// </summary>
		GET_CARD_TARGET_GRADE_B,

		/// <summary>
		/// 카드 0레벨 특정곡 C등급 클리어
		/// </summary>
		GET_CARD_TARGET_GRADE_C,

        /// <summary>
        /// 리그 쌓인 점수 목표
        /// </summary>
        ACHIEVE_DAILY_LEAGUE_RANK,

        /// <summary>
        /// 하트 기부하기
        /// </summary>
        DONATE_DIAMOND,

        /// <summary>
        /// 스타 푸쉬 - 곡별꽃다발
        /// </summary>
        CHEER_FLOWER,

        /// <summary>
        /// 스타 푸쉬 - 곡별 팬레터
        /// </summary>
        CHEER_FAN_LETTER,

        /// <summary>
        /// 스타 푸쉬 - 곡별 하트
        /// </summary>
        CHEER_HEART,

        /// <summary>
        /// 팬덤 포인트 가지기
        /// </summary>
        FANDOM_POINT_HAVE,

        /// <summary>
        /// 카드 슬롯 업그레이드
        /// </summary>
        TRY_CARD_UPGRADE,

        /// <summary>
        /// 아이템 구매하기
        /// </summary>
        BUY_ITEM,

        /// <summary>
        /// 팬덤 응원
        /// </summary>
        FANDOM_CHEER,

        /// <summary>
        /// 데일리 리그 점수 달성
        /// </summary>
        DAILY_LEAGUE_SCORE,
    }
}
