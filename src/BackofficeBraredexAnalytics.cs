/// <summary>
/// Numbers of the Braredex backoffice events. ResourceId and ProductActionId are the backoffice's
/// product and action ids (see AnalyticsConstants.GS_PRODUCT_*); every *AttributeId and *ResourceId
/// names the slot of an event's attribute or resource list, whose id it must match.
/// </summary>
public static class BackofficeBraredexAnalytics
{
    public enum ResourceId
    {
        Coins = AnalyticsConstants.GS_PRODUCT_GOLD_ID,
        Hearts = AnalyticsConstants.GS_PRODUCT_LIVES_ID,
        Stars = AnalyticsConstants.GS_PRODUCT_KEYS_ID,
        BoosterMixForce = AnalyticsConstants.GS_PRODUCT_RAKES_ID,
        BoosterBomb = AnalyticsConstants.GS_PRODUCT_BOOSTER_TWO_BOMBS_ID,
        BoosterPropeller = AnalyticsConstants.GS_PRODUCT_BOOSTER_LIGHTING_ID,
        BoosterDiskoPropeller = AnalyticsConstants.GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING_ID,
        BoosterHammer = AnalyticsConstants.GS_PRODUCT_BOOSTER_HAMMER_ID,
        Materials = AnalyticsConstants.GS_PRODUCT_MATERIALS_ID
    }

    public enum ProductActionId
    {
        SessionBonusIssued = AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_AS_REWARD,
        OrderProductIssued = AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_FROM_TRANSACTION
    }

    /// <summary>
    /// LoginEventParams lists attribute slot 1.
    /// </summary>
    public enum LoginAttributeId
    {
        FB_bundle_ver = 1
    }

    /// <summary>
    /// UserProfileEventParams lists attribute slots 1 to 9.
    /// </summary>
    public enum UserProfileAttributeId
    {
        FB_day_scores = 1,
        FB_week_scores = 2,
        FB_month_scores = 3,
        FB_position_day = 4,
        FB_position_week = 5,
        FB_position_month = 6,
        FB_tournnment_id_day = 7,
        FB_tournnment_id_week = 8,
        FB_tournnment_id_month = 9
    }

    /// <summary>
    /// SendTransactionEventParams lists attribute slots 8 and 10.
    /// </summary>
    public enum SendTransactionAttributeId
    {
        price_usd = 8,
        ab_group = 10
    }

    /// <summary>
    /// TransactionResultEventParams lists attribute slots 8 to 10.
    /// </summary>
    public enum TransactionResultAttributeId
    {
        price_usd = 8,
        FB_keyid = 9,
        FB_ab_group = 10
    }

    /// <summary>
    /// ProductMovementEventParams lists attribute slots 1, 2, 9 and 10.
    /// </summary>
    public enum ProductMovementAttirbuteId
    {
        FB_keyid = 1,
        FB_ab_group = 2,
        is_reward = 9,
        ads_placement = 10
    }

    /// <summary>
    /// ProgressStartEventParams lists attribute slots 1 to 5 and 7 to 10. The level's tasks take
    /// consecutive slots from FB_task1_key, at most three (2 to 4).
    /// </summary>
    public enum ProgressStartAttributeId
    {
        FB_moves_count = 1,
        FB_task1_key = 2,
        bundle_ver = 5,
        FB_ticket_max = 7,
        FB_LevelVersion = 8,
        FB_keyid = 9,
        FB_ab_group = 10
    }

    /// <summary>
    /// ProgressStartEventParams and ProductMovementEventParams list resource slots 1 to 10; slots 1
    /// to 5 hold the balance.
    /// </summary>
    public enum ProgressStartResourceId
    {
        BoosterHammer = 6,
        BoosterMixForce = 7,
        BoosterBomb = 8,
        BoosterPropeller = 9,
        BoosterDiskoPropeller = 10
    }

    /// <summary>
    /// ProgressFinishEventParams lists attribute slots 1 to 18. The level's collected tasks take
    /// slots 2 to 4.
    /// </summary>
    public enum ProgressFinishAttributeId
    {
        FB_moves_count = 1,
        bundle_ver = 5,
        FB_status_ticket_1 = 6,
        FB_status_ticket_2 = 7,
        FB_LevelVersion = 8,
        FB_LevelAttemptsCount = 9,
        FB_ab_group = 10,
        FB_tournament_scores = 11,
        FB_bombs = 12,
        FB_tournnment_id_day = 13,
        FB_tournnment_id_week = 14,
        FB_tournnment_id_month = 15,
        FB_position_day = 16,
        FB_position_week = 17,
        FB_position_month = 18
    }

    /// <summary>
    /// ProgressFinishEventParams lists resource slots 1 to 14 and 16 to 18; slots 1 to 5 hold the
    /// balance. The booster slots are also used on ProductMovementEventParams (slots 1 to 10).
    /// </summary>
    public enum ProgressFinishResourceId
    {
        BoosterHammer = 6,
        BoosterMixForce = 7,
        BoosterBomb = 8,
        BoosterPropeller = 9,
        BoosterDiskoPropeller = 10,
        FB_resource_use_3 = 11,
        FB_resource_in_buy_1 = 12,
        FB_resource_in_buy_2 = 13,
        PandaBank = 14,
        TournamentScoresDay = 16,
        TournamentScoresWeek = 17,
        TournamentScoresMonth = 18
    }

    /// <summary>
    /// A quest start is sent as ProgressStartEventParams (attribute slots 1 to 5 and 7 to 10).
    /// </summary>
    public enum ProgressQuestStartAttributeId
    {
        usd_payment = 2
    }

    /// <summary>
    /// A quest finish is sent as ProgressFinishEventParams (attribute slots 1 to 18).
    /// </summary>
    public enum ProgressQuestFinishAttributeId
    {
        usd_payment = 2
    }
}
