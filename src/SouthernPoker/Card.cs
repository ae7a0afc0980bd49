using UnityEngine;

namespace SouthernPoker
{
	/// <summary>
	/// A card on the table, drawn by the UISprite on its object. A click selects or unselects it
	/// for the next play while it is not locked.
	/// </summary>
	public class Card : BaseCard
	{
		public const float SELECTED_OFFSET = 20;
		public bool isLock = true;
		private bool selected;

		private UISprite getSprite() {
			return GetComponent<UISprite>();
		}

		/// <summary>
		/// The face is the sprite named by rank and suit, e.g. "1b" for the ace of hearts.
		/// </summary>
		public void showCard(bool isShow) {
			getSprite().spriteName = isShow ? RANK_TEXTUTE_SYMBOLS[getRank()] + SUIT_TEXTURE_SYMBOLS[getSuit()] : "back";
		}

		public void setDepth(int depth) {
			getSprite().depth = depth;
		}

		public void colorTint(Color color) {
			getSprite().color = color;
		}

		public bool isSelected() {
			return selected;
		}

		/// <summary>
		/// A selected card sits raised in the hand.
		/// </summary>
		public void selectCard() {
			selected = true;
			transform.localPosition = new Vector3(transform.localPosition.x, SELECTED_OFFSET, 0);
		}

		public void unselectCard() {
			selected = false;
			transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
		}

		/// <summary>
		/// The card leaves the hand for the pot.
		/// </summary>
		public void goToPot(AudioClip clip) {
			NGUITools.PlaySound(clip);
			unselectCard();
			isLock = true;
			transform.parent = null;
		}

		void OnClick() {
			if (isLock) {
				return;
			}
			if (selected) {
				unselectCard();
				Table.getInstance().removeCardToPlay(this);
			} else {
				selectCard();
				Table.getInstance().addCardToPlay(this);
			}
		}
	}
}
