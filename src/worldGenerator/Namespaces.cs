// Namespaces that the world generation files name in usings while nothing in them is used.
namespace worldGenerator.terrain.missingChunkList { }
