/*
 * Indexes in-app products by key for lookup and keeps two ordered lists, one for the bank and one
 * for the new bank. Every Add method registers the product in the key map, and the bank adds also
 * append it to their list. The map keeps the first product seen for a key, while the bank lists
 * still take later products with the same key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPProductsStorage
{
    Dictionary<string, IAPProduct> _dict = new Dictionary<string, IAPProduct>();
    List<IAPProduct> _bankProducts = new List<IAPProduct>();
    List<IAPProduct> _newBankProducts = new List<IAPProduct>();  
    
    public void AddBankProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
        _bankProducts.Add(iapProduct);
    }

    public void AddNewBankProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
        _newBankProducts.Add(iapProduct);
    }

    public void AddSpecialOfferProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
    }

    public void AddAdditionalProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
    }

    /// <summary>
    /// An unknown key gives null rather than an exception.
    /// </summary>
    public IAPProduct GetItemByProductKey(string productKey)
    {
        if (_dict.ContainsKey(productKey))
        {
            return _dict[productKey];
        }

        return null;
    }

    public List<IAPProduct> GetBankProducts()
    {
        // The live list is returned, so changes made by callers affect the storage.
        return _bankProducts;
    }

    public List<IAPProduct> GetNewBankProducts()
    {
        return _newBankProducts;
    }

    public IEnumerable<IAPProduct> GetProducts()
    {
        return _dict.Values;
    }

    void AddNewProductItem(IAPProduct iapProduct)
    {
        var key = iapProduct.Key;
        if(!_dict.ContainsKey(key))
            _dict.Add(key, iapProduct);
    }

    public FBProduct GetFbProductByFBKey(string fbKey)
    {
        // Returns the first FBProduct whose FBKey compares equal to fbKey under string.Compare, or
        // null when none does.
        return _dict.Values.Where(x=>x is FBProduct).FirstOrDefault(x=> string.Compare((x as FBProduct).FBKey,fbKey)==0) as FBProduct;
    }
}
