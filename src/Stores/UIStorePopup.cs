using System.Collections.Generic;

namespace Stores
{
    /// <summary>
    /// The bank window ("BankPopup"): the store's products and, above them, the bank's special
    /// offer packs. Opening it rebuilds the packs for the offers available now.
    /// </summary>
    public class UIStorePopup : UIBankPopup
    {
        public UIProductsContainer productsContainer;

        public UIProductsContainer newProductsContainer;

        private readonly List<UIBaseSpecialOfferPopup> m_Packs = new List<UIBaseSpecialOfferPopup>();

        public override SpecialOfferLocation Location()
        {
            return SpecialOfferLocation.Bank;
        }

        public override void OpenInit()
        {
            for (int i = m_Packs.Count - 1; i >= 0; i--)
            {
                RemovePack(m_Packs[i]);
            }
            base.OpenInit();
            if (productsContainer != null)
            {
                productsContainer.UpdateContainer();
            }
            if (newProductsContainer != null)
            {
                newProductsContainer.UpdateContainer();
            }
        }

        public override void AddPack(UIBaseSpecialOfferPopup pack)
        {
            if (m_Packs.Contains(pack))
            {
                return;
            }
            base.AddPack(pack);
            m_Packs.Add(pack);
        }

        /// <summary>
        /// Closes the pack; it stays a child window and opens again when it is added again.
        /// </summary>
        public override void RemovePack(UIBaseSpecialOfferPopup pack)
        {
            m_Packs.Remove(pack);
            pack.HideWindowImmediately();
        }
    }
}
