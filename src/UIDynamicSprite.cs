/// <summary>
/// A sprite whose atlas is built at run time.
/// </summary>
public class UIDynamicSprite : UISprite
{
}
