/*
 * The three tile sizes a layout can use.
 */
namespace FenteLix.Models;

public enum TileSize { Large, Medium, Small }
