/*
 * Shows a piggy bank's coin balance on an event notification. Each timer-text refresh copies the
 * bank's balance into an observable value. That value's change handler writes either the number or
 * a localized "full" label.
 */
using TMPro;
using UnityEngine.Events;

public class UIPiggyBankNotification : UIEventNotification
{
	public TMP_Text		coinsInfo;

	protected PiggyBank.PiggyBankEventItem	m_PiggyBankItem;
	protected ChangingValue<int> 	m_Balance = new ChangingValue<int>(0);

	public override void Init(SpecialEventItem item)
	{
		m_PiggyBankItem = (PiggyBank.PiggyBankEventItem) item;
		
		// Listening before the base starts the timer, so its first tick shows the balance.
		m_Balance.OnValueChanged.AddListener(OnBalanceChanged);
		
		base.Init(item);
	}

	protected void OnBalanceChanged(int prevValue, int newValue)
	{
		// Unchanged values are skipped, and so is a label that is missing or has been destroyed.
		if (newValue != prevValue && coinsInfo)
		{
			coinsInfo.text = m_PiggyBankItem.IsFull ? Language.Get("PiggyBank.Full", "Events") : newValue.ToString();
		}
	}

	protected override void UpdateTimerText()
	{
		base.UpdateTimerText();

		m_Balance.Value = m_PiggyBankItem.Balance;
	}
}
