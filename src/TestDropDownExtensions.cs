/*
 * Fills a TestDropDown with one cloned TestElement row per option string, each appended as the
 * last child; clicking a row writes its text to the caption, fires the optional callback and
 * closes the dropdown.
 */
using UnityEngine.Events;
using System.Collections.Generic;
using TMPro;

public static class TestDropDownExtensions
{
    public static void SetOptions(this TestDropDown testDropDown, List<string> options, TMP_Text caption, UnityAction optionClickCallback = null) {
		for (int a = 0; a < options.Count; a++) {
			var key = options[a];

			var element = testDropDown.InstantiateClone<TestElement>(testDropDown.template, testDropDown.root, Sibling.SetAsLastSibling);
			element.key.text = key;
			// The key is a fresh local on each pass, so every listener captures its own option
			// text.
			element.button.onClick.AddListener(() => {
				caption.text = key;
                EventHelper.SafeCall(optionClickCallback);
				testDropDown.Close();
			});

			element.gameObject.SetActive(true);
		}
	}
}
