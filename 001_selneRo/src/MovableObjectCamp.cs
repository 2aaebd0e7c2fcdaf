public class MovableObjectCamp
{
}
