/*
 * Empty subclass of Base, so managers get its lazily cached framework accessors.
 */
namespace BelmeDor {
    public class Manager : Base
    {

    }
}
