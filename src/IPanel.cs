/*
 * A panel on GameInstance's back stack. IOnBack handles the back key and says whether the panel has
 * closed (and leaves the stack).
 */
public interface IPanel
{
	void IOnShow();

	bool IOnBack();

	void IOnClose();
}
