namespace Backoffice.SessionData
{
    /// <summary>
    /// Resource slots of the backoffice events; the value is the slot's id in AdditionalParamsSessionData.
    /// </summary>
    public enum ResourcesSessionData
    {
        resource1_id = 1,
        resource2_id = 2,
        resource3_id = 3,
        resource4_id = 4,
        resource5_id = 5,
        resource6_id = 6,
        resource7_id = 7,
        resource8_id = 8,
        resource9_id = 9,
        resource10_id = 10,
        resource11_id = 11,
        resource12_id = 12,
        resource13_id = 13,
        resource14_id = 14,
        resource16_id = 16,
        resource17_id = 17,
        resource18_id = 18
    }
}
