// AnswerBallsAddManager names this namespace in a using; nothing in it is used.
namespace Assets.Scripts
{
}
