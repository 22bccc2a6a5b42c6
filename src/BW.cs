// The room-cleaning manager imports this namespace; nothing lives in it.
namespace BW
{
}
