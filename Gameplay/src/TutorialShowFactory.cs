
/// <summary>
/// Subclasses DefaultDataSerializableFactory for TutorialShowData without adding or overriding any
/// members.
/// </summary>
public class TutorialShowFactory : DefaultDataSerializableFactory<TutorialShowData>
{
}
