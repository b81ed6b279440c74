// Stand-in for the company SDK's scheduler and rewards namespaces, which AuctionWon imports and uses nothing from.
namespace com.scheduler { internal static class Placeholder { } }
namespace com.rewards { internal static class Placeholder { } }
