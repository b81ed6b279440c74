/// <summary>
/// Four members: a bool check, two void actions, and PlaceArrow taking a float.
/// </summary>
public interface ICraftingDialog
{
	bool CheckAllIngredients();
	
	void ForceShowBuyout();
	void OnIngredientPress( bool pressed );
	
	void PlaceArrow( float y );
}
