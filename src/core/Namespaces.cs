// Namespaces that core's files name in usings while nothing in them is used yet.
namespace core.command { }
namespace core.common.modificator { }
namespace core.rpg.perk { }
namespace core.rpg.team { }
namespace core.common.perk.target_processing { }
namespace core.common.perk.target_processing.finder { }
