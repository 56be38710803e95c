/*
 * Plain record of a named integer variable with type and index.
 */
namespace Torlero.Game
{
public class Var
{
	internal string name;

	internal int type;

	internal int value;

	internal int index;
}


}
