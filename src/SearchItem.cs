/*
 * Declares a class with only a public parameterless constructor and no other members.
 */
namespace Wit
{
   public class SearchItem
    {
        
        public SearchItem()
        { 
        
        }

    
    
    }
}
