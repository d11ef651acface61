using System;

/// <summary>
/// Save section of the purchase history. StorageController.IAPHistory is this history itself, so
/// there is nothing to copy on Update or Apply.
/// </summary>
[Serializable]
public class IAPData : BaseData
{
    public IAPHistory IAPHistory = new IAPHistory();
}
