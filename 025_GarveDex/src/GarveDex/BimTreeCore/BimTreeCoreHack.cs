/*
 * Declares an empty public class with no members.
 */
namespace GarveDex.BimTreeCore;

public class BimTreeCoreHack
{
    
}
