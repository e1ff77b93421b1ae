/*
 * Models one tile of a dungeon set: its type, its footprint and how the player interacts with it.
 * A tile is built either from serialized set data (a type plus local position and scale) or from a
 * scene GameObject whose name GetTypeFromName maps to a type. In both cases the footprint comes
 * from GetDimensionsFromType. The position getters read the GameObject's transform when one
 * exists, and otherwise the stored data offset by the owning set's position. Most instance queries
 * pass the tile type to a static per-type switch. PickBestTile and GetClosestTile choose one tile
 * from several that overlap a position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base tile class; every query here is virtual or static, so behaviour is decided by the tile type
/// unless a subclass overrides it.
/// </summary>
public class cDungeon_Tile {
    /// <summary>
    /// Data-only tile: m_TileObject is left null, so every position and scale getter falls back to
    /// m_TileObjectData, and IsObjectChild always returns false.
    /// </summary>
    public cDungeon_Tile(cDungeon_Set Set, cDungeon_Set.sTileObject tileObject) {
        m_Set = Set;
        m_TileObject = null;
        m_TileType = tileObject.type;
        m_Dimensions = GetDimensionsFromType(m_TileType);
        m_TileObjectData.localPosition = tileObject.localPosition;
        m_TileObjectData.localScale = tileObject.localScale;
    }

    /// <summary>
    /// GameObject-backed tile: the type is derived from the object's name, and m_TileObjectData
    /// stays at its default because all getters read the transform instead.
    /// </summary>
    public cDungeon_Tile(cDungeon_Set Set, GameObject TileObject, bool bSetupGroundRenderer = true) {
        m_Set = Set;
        m_TileObject = TileObject;
        m_TileType = GetTypeFromName(TileObject.name);
        m_Dimensions = GetDimensionsFromType(m_TileType);
    }

    /// <summary>
    /// Order of members sets their integer values, so any stored or serialized type values depend
    /// on it.
    /// </summary>
    public enum eTileTypes {
        TILE_TYPE_BLANK,
        TILE_TYPE_BOULDER,
        TILE_TYPE_WATER,
        TILE_TYPE_LAVA,
        TILE_TYPE_ACID,
        TILE_TYPE_HAMMER_GROUND,
        TILE_TYPE_GROUND,
        TILE_TYPE_PATH,
        TILE_TYPE_WALL,
        TILE_TYPE_OBSTACLE_1_1,
        TILE_TYPE_OBSTACLE_2_1,
        TILE_TYPE_OBSTACLE_1_2,
        TILE_TYPE_PROJECTILE_SHOOTER,
        TILE_TYPE_BLADE,
        TILE_TYPE_BEAR_TRAP,
        TILE_TYPE_PILLAR,
        TILE_TYPE_STAMPING_BLOCK,
        TILE_TYPE_GATE,
        TILE_TYPE_BRIDGE_SAFE,
        TILE_TYPE_BRIDGE_HAZARD,
        TILE_TYPE_BROKEN_FLOOR,
        TILE_TYPE_SPIKES,
        TILE_TYPE_MOVING_PLATFORM,
        TILE_TYPE_XMTS,
        TILE_TYPE_END,
        TILE_TYPE_BUTTON,
        TILE_TYPE_BARREL,
        TILE_TYPE_SHARK,
        TILE_TYPE_CRUSHER,
        TILE_TYPE_FIRE_PIT,
        TILE_TYPE_SAW,
        TILE_TYPE_SKELETON,
        TILE_TYPE_BOULDER_TRIGGER,
        TILE_TYPE_KRAKEN,
        TILE_TYPE_COIN,
        TILE_TYPE_TUTORIAL_GROUND
    }

    /// <summary>
    /// Base lifecycle hooks do nothing; Initialise, Restart, OnPlayerLand, OnPlayerLeave and
    /// OnContinue exist only for subclasses to override.
    /// </summary>
    public virtual void Initialise() {

    }

    public virtual void Restart() {

    }

    /// <summary>
    /// For data tiles the world position is the local position plus the set's world position only,
    /// so rotation or scale on the set is not applied here.
    /// </summary>
    public virtual Vector3 GetWorldPosition() {
        if (m_TileObject) {
            return m_TileObject.transform.position;
        } else {
            return m_TileObjectData.localPosition + m_Set.transform.position;
        }
    }

    /// <summary>
    /// In this base class deltaTime does not change the result; it gives the same position as
    /// GetWorldPosition.
    /// </summary>
    public virtual Vector3 GetWorldPositionAfterTime(float deltaTime) {
        if (m_TileObject) {
            return m_TileObject.transform.position;
        } else {
            return m_TileObjectData.localPosition + m_Set.transform.position;
        }
    }

    /// <summary>
    /// Returns the position relative to the parent, which is what CanMoveInto compares against its
    /// lane range.
    /// </summary>
    public virtual Vector3 GetLocalPosition() {
        if (m_TileObject) {
            return m_TileObject.transform.localPosition;
        }
        return m_TileObjectData.localPosition;
    }

    public virtual Vector3 GetLocalPositionAfterTime() {
        if (m_TileObject) {
            return m_TileObject.transform.localPosition;
        }
        return m_TileObjectData.localPosition;
    }

    /// <summary>
    /// Data tiles return the scale stored in the set data; GameObject tiles return the transform's
    /// local scale.
    /// </summary>
    public Vector3 GetLocalScale() {
        if (m_TileObject) {
            return m_TileObject.transform.localScale;
        }
        return m_TileObjectData.localScale;
    }

    /// <summary>
    /// Returns the footprint fixed at construction from the type, not the object's scale.
    /// </summary>
    public virtual Vector3 GetDimensions() {
        return m_Dimensions;
    }

    public virtual float GetFallingOffset() {
        return GetFallingOffsetFromType(m_TileType);
    }

    public virtual eTileTypes GetTileType() {
        return m_TileType;
    }

    public virtual bool HasMovement() {
        return HasMovementFromType(m_TileType);
    }

    /// <summary>
    /// Treats the position as a point (zero size), so it counts as on the tile when it lies inside
    /// or exactly on the edge of the tile's XZ footprint.
    /// </summary>
    public virtual bool IsWorldPositionOnTile(Vector3 Position) {
        Vector3 pos = GetWorldPosition();
        Vector3 dim = GetDimensions();
        return HasCollision2D(Position, Vector3.zero, pos, dim);
    }

    /// <summary>
    /// Tests overlap of two XZ rectangles; height is ignored, so a body above or below the tile
    /// still counts.
    /// </summary>
    public virtual bool AreWorldPositionAndDimensionsOnTile(Vector3 Position, Vector3 Dimensions) {
        Vector3 pos = GetWorldPosition();
        Vector3 dim = GetDimensions();
        return HasCollision2D(Position, Dimensions, pos, dim);
    }

    /// <summary>
    /// Same as AreWorldPositionAndDimensionsOnTile but against GetWorldPositionAfterTime, so a
    /// subclass that overrides that method gets predicted overlap for free.
    /// </summary>
    public virtual bool WillWorldPositionAndDimensionsBeOnAfterTime(Vector3 Position, Vector3 Dimensions, float deltaTime) {
        Vector3 pos = GetWorldPositionAfterTime(deltaTime);
        Vector3 dim = GetDimensions();
        if (HasCollision2D(Position, Dimensions, pos, dim))
            return true;
        return false;
    }

    /// <summary>
    /// Same point test as IsWorldPositionOnTile but in the set's local space, so Position must also
    /// be local.
    /// </summary>
    public virtual bool IsLocalPositionOnTile(Vector3 Position) {
        Vector3 pos = GetLocalPosition();
        Vector3 dim = GetDimensions();
        return HasCollision2D(Position, Vector3.zero, pos, dim);
    }

    /// <summary>
    /// True when the collider is the tile's own object or anything below it in the hierarchy;
    /// always false for data-only tiles.
    /// </summary>
    public virtual bool OnCollision(GameObject CollisionObject) {
        if (IsObjectChild(CollisionObject.transform))
            return true;
        return false;
    }

    public virtual bool OnlyKillWhenOnTile() {
        return OnlyKillWhenOnTileFromType(m_TileType);
    }

    /// <summary>
    /// Requires both a passable type and a local x within -4 to 4 inclusive; for example, x 4.5
    /// fails even on ground. Direction is not used in this base version.
    /// </summary>
    public virtual bool CanMoveInto(eDirection Direction) {
        if (CanMoveIntoFromType(m_TileType)) {
            Vector3 pos = GetLocalPosition();
            // Range bounds are inclusive, so a tile exactly at x 4.0 is still enterable.
            if (pos.x >= -4.0f && pos.x <= 4.0f) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Position is passed by ref but the base version neither reads nor changes it; the result
    /// depends only on the type.
    /// </summary>
    public virtual bool CanSpawnHighScoreIndicator(ref Vector3 Position) {
        return CanSpawnHighScoreIndicatorFromType(m_TileType);
    }

    public virtual bool ShouldDieOnLand() {
        return ShouldDieOnLandFromType(m_TileType);
    }

    /// <summary>
    /// Direction only matters for sharks; see ShouldDieOnJumpFromType.
    /// </summary>
    public virtual bool ShouldDieOnJump(eDirection Direction) {
        return ShouldDieOnJumpFromType(m_TileType, Direction);
    }

    /// <summary>
    /// Base tiles always kill on collision; subclasses decide otherwise.
    /// </summary>
    public virtual bool ShouldDieOnCollision() {
        return true;
    }

    public bool IsHazard() {
        return IsHazardFromType(m_TileType);
    }

    public bool ShouldLandOnCentre() {
        return ShouldLandOnCentreFromType(m_TileType);
    }

    /// <summary>
    /// PreviousTile is only consulted for blank tiles, to pick the fall animation.
    /// </summary>
    public virtual string GetDeathTrigger(cDungeon_Tile PreviousTile) {
        return GetDeathTriggerFromType(m_TileType, PreviousTile);
    }

    public virtual cAudioManager.eSound GetDeathSound(cDungeon_Tile PreviousTile) {
        return GetDeathSoundFromType(m_TileType, PreviousTile);
    }

    public virtual bool IncludeInDimensionsCalculation() {
        return IncludeInDimensionsCalculationFromType(m_TileType);
    }     

    public virtual void OnPlayerLand() {

    }

    public virtual void OnPlayerLeave(bool bDying) {

    }

    public virtual void OnContinue() {

    }

    /// <summary>
    /// Base tiles never end scoring and never report movement; subclasses override these.
    /// </summary>
    public virtual bool IsScoreEnding() {
        return false;
    }

    public virtual bool IsMovingInDirection(Vector3 Direction) {
        return false;
    }

    /// <summary>
    /// Walks from the given transform up through its parents, so a match on the tile object itself
    /// or any ancestor level returns true; returns false once the root's null parent is reached.
    /// </summary>
    public bool IsObjectChild(Transform transform) {
        if (m_TileObject == null) {
            return false;
        }

        // Loop ends at the scene root because the root's parent is null.
        while (transform != null) {
            if (transform == m_TileObject.transform) {
                return true;
            }
            transform = transform.parent;
        }
        return false;
    }

    /// <summary>
    /// Axis-aligned rectangle overlap on X and Z only, with positions as centres and dimensions as
    /// full sizes; Y is ignored.
    /// </summary>
    protected bool HasCollision2D(Vector3 PositionA, Vector3 DimensionsA, Vector3 PositionB, Vector3 DimensionsB) {
        float minBX = PositionB.x - DimensionsB.x / 2.0f;
        float maxBX = PositionB.x + DimensionsB.x / 2.0f;
        float minBZ = PositionB.z - DimensionsB.z / 2.0f;
        float maxBZ = PositionB.z + DimensionsB.z / 2.0f;
        // Comparisons are inclusive, so touching edges count. Example: A at x 0.5 with size 0
        // against B at x 0 with width 1 gives maxBX 0.5, and 0.5 <= 0.5 is a hit.
        if (PositionA.x + DimensionsA.x / 2.0f >= minBX && PositionA.x - DimensionsA.x / 2.0f <= maxBX
            && PositionA.z + DimensionsA.z / 2.0f >= minBZ && PositionA.z - DimensionsA.z / 2.0f <= maxBZ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Boulders are the only type left out; every other type, including blank, is included.
    /// </summary>
    public static bool IncludeInDimensionsCalculationFromType(eTileTypes TileType) {
        switch (TileType) {
            default:
                return true;

            case eTileTypes.TILE_TYPE_BOULDER:
                return false;

        }
    }

    /// <summary>
    /// X is width, Y height and Z depth, as full sizes centred on the tile position; any type not
    /// listed is a 1x1x1 cube.
    /// </summary>
    public static Vector3 GetDimensionsFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_WATER:
            case eTileTypes.TILE_TYPE_LAVA:
            case eTileTypes.TILE_TYPE_ACID:
                return new Vector3(1, 0.75f, 1);

            case eTileTypes.TILE_TYPE_WALL:
                return new Vector3(1, 2, 1);

            // Gate width 5 means HasCollision2D treats it as covering x from position minus 2.5 to
            // position plus 2.5.
            case eTileTypes.TILE_TYPE_GATE:
                return new Vector3(5, 1, 1);

            case eTileTypes.TILE_TYPE_CRUSHER:
                return new Vector3(7, 1, 1);

            case eTileTypes.TILE_TYPE_BRIDGE_SAFE:
            case eTileTypes.TILE_TYPE_BRIDGE_HAZARD:
                return new Vector3(1, 1.0625f, 1);

            case eTileTypes.TILE_TYPE_BLADE:
                return new Vector3(1, 3, 1);

            case eTileTypes.TILE_TYPE_BEAR_TRAP:
                return new Vector3(1, 1, 1);

            case eTileTypes.TILE_TYPE_PATH:
                return new Vector3(1, 1, 1);

            case eTileTypes.TILE_TYPE_HAMMER_GROUND:
                return new Vector3(2, 1, 1);

            case eTileTypes.TILE_TYPE_OBSTACLE_2_1:
                return new Vector3(2, 1, 1);

            case eTileTypes.TILE_TYPE_OBSTACLE_1_2:
                return new Vector3(1, 1, 2);

            case eTileTypes.TILE_TYPE_SHARK:
                return new Vector3(3, 1, 1);

            case eTileTypes.TILE_TYPE_KRAKEN:
                // Kraken is the only type with both width and depth above 1, covering a 3x3 area
                // on the XZ plane.
                return new Vector3(3, 0.5f, 3);

            case eTileTypes.TILE_TYPE_BOULDER_TRIGGER:
                return new Vector3(3, 1, 1);
            default:
                return new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Solid or impassable types plus blank return false; every other type, including hazards such
    /// as water, returns true.
    /// </summary>
    public static bool CanSpawnHighScoreIndicatorFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_WALL:
            case eTileTypes.TILE_TYPE_OBSTACLE_1_1:
            case eTileTypes.TILE_TYPE_OBSTACLE_2_1:
            case eTileTypes.TILE_TYPE_OBSTACLE_1_2:
            case eTileTypes.TILE_TYPE_BLADE:
            case eTileTypes.TILE_TYPE_PILLAR:
            case eTileTypes.TILE_TYPE_BLANK:
            case eTileTypes.TILE_TYPE_BARREL:
                return false;

            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// Same list as CanSpawnHighScoreIndicatorFromType except blank, so blank tiles can be entered
    /// while walls, obstacles, blades, pillars and barrels cannot.
    /// </summary>
    public static bool CanMoveIntoFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_WALL:
            case eTileTypes.TILE_TYPE_OBSTACLE_1_1:
            case eTileTypes.TILE_TYPE_OBSTACLE_2_1:
            case eTileTypes.TILE_TYPE_OBSTACLE_1_2:
            case eTileTypes.TILE_TYPE_BLADE:
            case eTileTypes.TILE_TYPE_PILLAR:
            case eTileTypes.TILE_TYPE_BARREL:
                return false;

            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// Liquids kill on any jump; a shark kills only for left or right jumps, and every other type
    /// never kills on jump.
    /// </summary>
    public static bool ShouldDieOnJumpFromType(eTileTypes TileType, eDirection Direction) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_WATER:
            case eTileTypes.TILE_TYPE_LAVA:
            case eTileTypes.TILE_TYPE_ACID:
                return true;

            case eTileTypes.TILE_TYPE_SHARK:
                if (Direction == eDirection.DIRECTION_LEFT || Direction == eDirection.DIRECTION_RIGHT)
                    return true;
                return false;

            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Blank is included, so landing on a gap or on any object whose name matched nothing in
    /// GetTypeFromName is fatal.
    /// </summary>
    public static bool ShouldDieOnLandFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_BLANK:
            case eTileTypes.TILE_TYPE_WATER:
            case eTileTypes.TILE_TYPE_LAVA:
            case eTileTypes.TILE_TYPE_ACID:
            case eTileTypes.TILE_TYPE_KRAKEN:
                return true;

            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Listed types return false, meaning they can kill without the player standing on them; every
    /// other type returns true.
    /// </summary>
    public static bool OnlyKillWhenOnTileFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_BOULDER:
            case eTileTypes.TILE_TYPE_PROJECTILE_SHOOTER:
            case eTileTypes.TILE_TYPE_BLADE:
            case eTileTypes.TILE_TYPE_PILLAR:
            case eTileTypes.TILE_TYPE_BARREL:
            case eTileTypes.TILE_TYPE_SHARK:
            case eTileTypes.TILE_TYPE_SAW:
            case eTileTypes.TILE_TYPE_SKELETON:
            case eTileTypes.TILE_TYPE_KRAKEN:
                return false;

            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// Default returns false; only the listed types count as hazards, and PickBestTile uses this to
    /// rank overlapping tiles below non-hazards.
    /// </summary>
    public static bool IsHazardFromType(eTileTypes TileType) {
        switch (TileType) {
            default:
                return false;

            case eTileTypes.TILE_TYPE_BLANK:
            case eTileTypes.TILE_TYPE_WATER:
            case eTileTypes.TILE_TYPE_BLADE:
            case eTileTypes.TILE_TYPE_LAVA:
            case eTileTypes.TILE_TYPE_ACID:
            case eTileTypes.TILE_TYPE_HAMMER_GROUND:
            case eTileTypes.TILE_TYPE_BEAR_TRAP:
            case eTileTypes.TILE_TYPE_CRUSHER:
            case eTileTypes.TILE_TYPE_FIRE_PIT:
            case eTileTypes.TILE_TYPE_GATE:
            case eTileTypes.TILE_TYPE_BRIDGE_HAZARD:
            case eTileTypes.TILE_TYPE_BROKEN_FLOOR:
            case eTileTypes.TILE_TYPE_SPIKES:
            case eTileTypes.TILE_TYPE_KRAKEN:
                return true;
        }
    }

    /// <summary>
    /// The switch has only a default case, so every type yields an offset of 0.
    /// </summary>
    public static float GetFallingOffsetFromType(eTileTypes TileType) {
        switch (TileType) {
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Only moving platforms report movement; all other types return false.
    /// </summary>
    public static bool HasMovementFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_MOVING_PLATFORM:
                return true;

            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Each type returning false has a width above 1 in GetDimensionsFromType (2 to 7), so there is
    /// no single centre to snap to.
    /// </summary>
    public static bool ShouldLandOnCentreFromType(eTileTypes TileType) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_SHARK:
            case eTileTypes.TILE_TYPE_CRUSHER:
            case eTileTypes.TILE_TYPE_BOULDER_TRIGGER:
            case eTileTypes.TILE_TYPE_KRAKEN:
            case eTileTypes.TILE_TYPE_HAMMER_GROUND:
            case eTileTypes.TILE_TYPE_GATE:
                return false;

            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// Returns an animation trigger name; types not listed, such as gate, use "death_spin", the
    /// same as the projectile shooter.
    /// </summary>
    public static string GetDeathTriggerFromType(eTileTypes TileType, cDungeon_Tile PreviousTile) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_BARREL:
            case eTileTypes.TILE_TYPE_HAMMER_GROUND:
            case eTileTypes.TILE_TYPE_STAMPING_BLOCK:
                return "death_barrel";

            case eTileTypes.TILE_TYPE_BOULDER:
                return "death_boulder";

            case eTileTypes.TILE_TYPE_BLANK:
                // Null-checked because the player may have no previous tile; falling through a
                // broken floor gives the hole01 trigger and any other fall gives hole03.
                if (PreviousTile != null && PreviousTile.GetTileType() == eTileTypes.TILE_TYPE_BROKEN_FLOOR)
                    return "death_falldown_hole01";
                return "death_falldown_hole03";

            case eTileTypes.TILE_TYPE_BLADE:
                return "death_blade";

            case eTileTypes.TILE_TYPE_PROJECTILE_SHOOTER:
                return "death_spin";

            case eTileTypes.TILE_TYPE_CRUSHER:
                return "death_crusher";

            case eTileTypes.TILE_TYPE_KRAKEN:
                return "death_squashed";

            case eTileTypes.TILE_TYPE_WATER:
                return "death_water";

            case eTileTypes.TILE_TYPE_LAVA:
                return "death_lava";

            case eTileTypes.TILE_TYPE_BROKEN_FLOOR:
            case eTileTypes.TILE_TYPE_BRIDGE_HAZARD:
                return "death_trapdoor";

            case eTileTypes.TILE_TYPE_BEAR_TRAP:
            case eTileTypes.TILE_TYPE_SPIKES:
                return "death_hurty_bum";

            case eTileTypes.TILE_TYPE_FIRE_PIT:
                return "death_hurty_bum";

            case eTileTypes.TILE_TYPE_SAW:
                return "death_flip";

            case eTileTypes.TILE_TYPE_SKELETON:
                return "death_twirl";

            case eTileTypes.TILE_TYPE_SHARK:
                return "death_shark";

            default:
                return "death_spin";
        }
    }

    /// <summary>
    /// Unlisted types, including crusher, boulder and kraken, fall through to DEATH_SQUISH;
    /// PreviousTile is not read here.
    /// </summary>
    public static cAudioManager.eSound GetDeathSoundFromType(eTileTypes TileType, cDungeon_Tile PreviousTile) {
        switch (TileType) {
            case eTileTypes.TILE_TYPE_BLANK:
                return cAudioManager.eSound.DEATH_FALL;

            case eTileTypes.TILE_TYPE_PROJECTILE_SHOOTER:
                return cAudioManager.eSound.DEATH_PROJECTILE;

            case eTileTypes.TILE_TYPE_WATER:
                return cAudioManager.eSound.DEATH_WATER;

            case eTileTypes.TILE_TYPE_LAVA:
                return cAudioManager.eSound.DEATH_LAVA;

            case eTileTypes.TILE_TYPE_BLADE:
            case eTileTypes.TILE_TYPE_SPIKES:
                return cAudioManager.eSound.DEATH_SPIKE_AND_KNIFE;

            case eTileTypes.TILE_TYPE_SKELETON:
                return cAudioManager.eSound.DEATH_FIGHT;

            case eTileTypes.TILE_TYPE_FIRE_PIT:
                return cAudioManager.eSound.DEATH_FLAME;

            case eTileTypes.TILE_TYPE_SAW:
                return cAudioManager.eSound.DEATH_SAW;

            case eTileTypes.TILE_TYPE_SHARK:
                return cAudioManager.eSound.DEATH_SHARK;

            default:
                break;
        }
        return cAudioManager.eSound.DEATH_SQUISH;
    }

    /// <summary>
    /// Priority order: any gate or crusher, then the closest non-hazard, then PickIfHazardous if it
    /// is in the list, then the closest hazard. Returns null for an empty list.
    /// </summary>
    public static cDungeon_Tile PickBestTile(Vector3 PlayerPosition, List<cDungeon_Tile> Tiles, cDungeon_Tile PickIfHazardous = null) {
        if (Tiles.Count > 0) {
            bool bHasHazard = false;
            List<cDungeon_Tile> tilesNonHazard = new List<cDungeon_Tile>();
            List<cDungeon_Tile> tilesHazard = new List<cDungeon_Tile>();
            List<cDungeon_Tile> tilesSpecial = new List<cDungeon_Tile>();
            // Each tile goes into exactly one bucket; PickIfHazardous is checked first, so it is
            // never counted as special, hazard or non-hazard even if its type would qualify.
            for (int i = 0; i < Tiles.Count; i++) {
                if (Tiles[i] == PickIfHazardous) {
                    bHasHazard = true;
                } else if (Tiles[i].GetTileType() == eTileTypes.TILE_TYPE_GATE || Tiles[i].GetTileType() == eTileTypes.TILE_TYPE_CRUSHER) {
                    tilesSpecial.Add(Tiles[i]);
                } else if (Tiles[i].IsHazard()) {
                    tilesHazard.Add(Tiles[i]);
                } else {
                    tilesNonHazard.Add(Tiles[i]);
                }
            }

            // Gates and crushers win even over safe ground. For example, a ground tile and a
            // crusher at the same point yield the crusher.
            if (tilesSpecial.Count > 0)
                return GetClosestTile(PlayerPosition, tilesSpecial);

            if (tilesNonHazard.Count > 0)
                return GetClosestTile(PlayerPosition, tilesNonHazard);
            // PickIfHazardous is only returned when it was found in the list and there are no
            // special or non-hazard tiles.
            if (bHasHazard)
                return PickIfHazardous;

            // If the hazard bucket is empty, which happens when the only tile is PickIfHazardous,
            // GetClosestTile returns null.
            return GetClosestTile(PlayerPosition, tilesHazard);
        }
        return null;
    }

    /// <summary>
    /// Linear scan seeded with the first tile; returns null for an empty list.
    /// </summary>
    public static cDungeon_Tile GetClosestTile(Vector3 Position, List<cDungeon_Tile> Tiles) {
        cDungeon_Tile closestTile = null;
        for (int i = 0; i < Tiles.Count; i++) {
            if (closestTile == null) {
                closestTile = Tiles[i];
            } else {
                Vector3 distance = Position - closestTile.GetWorldPosition();
                // Strict less-than keeps the earlier tile on ties; squared lengths avoid a square
                // root without changing the order.
                if ((Position - Tiles[i].GetWorldPosition()).sqrMagnitude < distance.sqrMagnitude) {
                    closestTile = Tiles[i];
                }
            }
        }
        return closestTile;
    }

    /// <summary>
    /// Order matters because Contains matches substrings: the first test that matches wins.
    /// "BoulderTrigger" is tested before "Boulder", "Bridge_Mid_Damaged" before "Bridge",
    /// "HammerGround"/"TutorialGround" before "Ground", "WallSpawner" before both "Spawner" and
    /// "Wall", "Fire_Pillar" before "Pillar" and "Fire", and the named props ("PropAnubisLeft"
    /// before "PropAnubis") before any other "Prop". Any name with no match, and any name
    /// containing "Audio", becomes TILE_TYPE_BLANK, which kills on landing. Matching is
    /// case-sensitive, so "skeleton" must be lower case in the object name.
    /// </summary>
    public static eTileTypes GetTypeFromName(string Name) {
        // Tested first, so an "Audio" name becomes blank even if it also contains a tile keyword.
        if (Name.Contains("Audio")) {
            return eTileTypes.TILE_TYPE_BLANK;
        } else if (Name.Contains("StampingBlock")) {
            return eTileTypes.TILE_TYPE_STAMPING_BLOCK;
        } else if (Name.Contains("WallSpawner")) {
            return eTileTypes.TILE_TYPE_PROJECTILE_SHOOTER;
        } else if (Name.Contains("HammerGround")) {
            return eTileTypes.TILE_TYPE_HAMMER_GROUND;
        } else if (Name.Contains("TutorialGround")) {
            return eTileTypes.TILE_TYPE_TUTORIAL_GROUND;
        } else if (Name.Contains("EndTile")) {
            return eTileTypes.TILE_TYPE_END;
        } else if (Name.Contains("Button")) {
            return eTileTypes.TILE_TYPE_BUTTON;
        } else if (Name.Contains("Spawner")) {
            return eTileTypes.TILE_TYPE_GROUND;
        } else if (Name.Contains("Water")) {
            return eTileTypes.TILE_TYPE_WATER;
        } else if (Name.Contains("Lava")) {
            return eTileTypes.TILE_TYPE_LAVA;
        } else if (Name.Contains("Acid")) {
            return eTileTypes.TILE_TYPE_ACID;
        } else if (Name.Contains("Wall") || Name.Contains("BuzzSawCorner") || Name.Contains("BuzzSawMiddle")) {
            return eTileTypes.TILE_TYPE_WALL;
        } else if (Name.Contains("Gate")) {
            return eTileTypes.TILE_TYPE_GATE;
        } else if (Name.Contains("Bridge_Mid_Damaged")) {
            return eTileTypes.TILE_TYPE_BRIDGE_HAZARD;
        } else if (Name.Contains("Bridge")) {
            return eTileTypes.TILE_TYPE_BRIDGE_SAFE;
        } else if (Name.Contains("Spike")) {
            return eTileTypes.TILE_TYPE_SPIKES;
        } else if (Name.Contains("MovingFloor")) {
            return eTileTypes.TILE_TYPE_MOVING_PLATFORM;
        } else if (Name.Contains("Blade")) {
            return eTileTypes.TILE_TYPE_BLADE;
        } else if (Name.Contains("BearTrap")) {
            return eTileTypes.TILE_TYPE_BEAR_TRAP;
        } else if (Name.Contains("Path")) {
            return eTileTypes.TILE_TYPE_PATH;
        } else if (Name.Contains("BoulderTrigger")) {
            return eTileTypes.TILE_TYPE_BOULDER_TRIGGER;
        } else if (Name.Contains("Boulder")) {
            return eTileTypes.TILE_TYPE_BOULDER;
        } else if (Name.Contains("BrokenFloor") || Name.Contains("TrapDoor") || Name.Contains("CrumblingBlock") || Name.Contains("CrumblingPillar")) {
            return eTileTypes.TILE_TYPE_BROKEN_FLOOR;
        } else if (Name.Contains("PropLargePillar")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_1_1;
        } else if (Name.Contains("PropKingTut")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_1_1;
        } else if (Name.Contains("PropVase")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_1_1;
        } else if (Name.Contains("PropAnubisLeft")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_2_1;
        } else if (Name.Contains("PropAnubisRight")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_2_1;
        } else if (Name.Contains("PropAnubis")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_1_2;
        } else if (Name.Contains("Prop")) {
            return eTileTypes.TILE_TYPE_OBSTACLE_1_1;
        } else if (Name.Contains("XMTS")) {
            return eTileTypes.TILE_TYPE_XMTS;
        } else if (Name.Contains("Coin")) {
            return eTileTypes.TILE_TYPE_COIN;
        } else if (Name.Contains("Ground")) {
            return eTileTypes.TILE_TYPE_GROUND;
        } else if (Name.Contains("Fire_Pillar")) {
            return eTileTypes.TILE_TYPE_PILLAR;
        } else if (Name.Contains("Barrel")) {
            return eTileTypes.TILE_TYPE_BARREL;
        } else if (Name.Contains("Shark")) {
            return eTileTypes.TILE_TYPE_SHARK;
        } else if (Name.Contains("Pillar")) {
            return eTileTypes.TILE_TYPE_GROUND;
        } else if (Name.Contains("Crusher")) {
            return eTileTypes.TILE_TYPE_CRUSHER;
        } else if (Name.Contains("Fire")) {
            return eTileTypes.TILE_TYPE_FIRE_PIT;
        } else if (Name.Contains("BuzzSaw")) {
            return eTileTypes.TILE_TYPE_SAW;
        } else if (Name.Contains("skeleton")) {
            return eTileTypes.TILE_TYPE_SKELETON;
        } else if (Name.Contains("Kraken")) {
            return eTileTypes.TILE_TYPE_KRAKEN;
        } else {
            return eTileTypes.TILE_TYPE_BLANK;
        }
    }

    protected cDungeon_Set m_Set;
    /// <summary>
    /// Null for tiles built from set data; every transform-based branch checks it first.
    /// </summary>
    protected GameObject m_TileObject;
    /// <summary>
    /// Meaningful only when m_TileObject is null; for GameObject tiles it keeps its default value.
    /// </summary>
    protected cDungeon_Set.sTileObject m_TileObjectData;
    protected eTileTypes m_TileType;
    /// <summary>
    /// Set once from the type in the constructor and returned by GetDimensions.
    /// </summary>
    protected Vector3 m_Dimensions;
    protected Renderer m_GroundRenderer;
    protected int m_GroundMaterialIndex;
}
