namespace Backoffice.SessionData
{
    /// <summary>
    /// Attribute slots of the backoffice events; the value is the slot's id in AdditionalParamsSessionData.
    /// </summary>
    public enum AttributesSessionData
    {
        attribute_name1 = 1,
        attribute_name2 = 2,
        attribute_name3 = 3,
        attribute_name4 = 4,
        attribute_name5 = 5,
        attribute_name6 = 6,
        attribute_name7 = 7,
        attribute_name8 = 8,
        attribute_name9 = 9,
        attribute_name10 = 10,
        event_attribute11_name = 11,
        event_attribute12_name = 12,
        event_attribute13_name = 13,
        event_attribute14_name = 14,
        event_attribute15_name = 15,
        event_attribute16_name = 16,
        event_attribute17_name = 17,
        event_attribute18_name = 18
    }
}
