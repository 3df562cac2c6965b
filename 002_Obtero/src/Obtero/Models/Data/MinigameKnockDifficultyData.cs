/*
 * Builds ten-step sequences of positions numbered 1 to 9 for a knocking minigame, along with
 * settings for each difficulty and rules for distance steps. GetFromDifficulty assembles a
 * configuration for a level from 1 to 10. It pairs entries of the shared static template table
 * with weights, lists groups of slots to randomize and sets a starting distance.
 * GeneratePositionPattern is then called on that configuration: it draws one template by weight,
 * picks which slots to replace, and returns a fresh list with those slots filled by random
 * positions. The two static step methods map a current distance to how far it moves forward or
 * back, independent of any instance.
 */
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data {
    /// <summary>
    /// Instances normally come from GetFromDifficulty. The parameterless constructor leaves
    /// positionPatterns and irregularPattern null, so both must be set before
    /// GeneratePositionPattern is called.
    /// </summary>
    public class MinigameKnockDifficultyData {
        /// <summary>
        /// Template table shared by every configuration: ten sequences, each ten entries long, with
        /// values from 1 to 9. Sequences 0 to 3 cycle through four positions, 4 to 7 cycle through
        /// three, and 8 and 9 go back and forth through a middle entry. Configurations hold
        /// references to these same lists, so editing one changes it for every difficulty that uses
        /// it.
        /// </summary>
        private static readonly List<List<int>> _positionPatterns = new List<List<int>>() {
            new List<int>() {2, 6, 8, 4, 2, 6, 8, 4, 2, 6},
            new List<int>() {2, 4, 8, 6, 2, 4, 8, 6, 2, 4},
            new List<int>() {1, 3, 9, 7, 1, 3, 9, 7, 1, 3},
            new List<int>() {1, 7, 9, 3, 1, 7, 9, 3, 1, 7},
            new List<int>() {2, 7, 9, 2, 7, 9, 2, 7, 9, 2},
            new List<int>() {2, 9, 7, 2, 9, 7, 2, 9, 7, 2},
            new List<int>() {1, 3, 8, 1, 3, 8, 1, 3, 8, 1},
            new List<int>() {1, 8, 3, 1, 8, 3, 1, 8, 3, 1},
            new List<int>() {4, 5, 6, 5, 4, 5, 6, 5, 4, 5},
            new List<int>() {2, 5, 8, 5, 2, 5, 8, 5, 2, 5}
        };

        /// <summary>
        /// Ends of the distance range; every startingDistance set in GetFromDifficulty, from 45
        /// down to 10, lies inside it.
        /// </summary>
        public const float nearestDistance = 1f;
        public const float farthestDistance = 50f;

        /// <summary>
        /// Weighted candidates for GeneratePositionPattern; a template's chance is its odds divided
        /// by the sum of all odds in this list.
        /// </summary>
        public List<PostionPatternData> positionPatterns;
        /// <summary>
        /// Each inner list is a group of slot indices into the ten-entry sequence. On every
        /// generation one index is drawn per group, and that slot is replaced with a random
        /// position. Index 0 is a valid choice and gets a fully random value.
        /// </summary>
        public List<List<int>> irregularPattern;
        /// <summary>
        /// Distance the game starts from at this level; lower levels start farther away, from 45 at
        /// level 1 down to 10 at level 10.
        /// </summary>
        public float startingDistance;

        public MinigameKnockDifficultyData() {
        }

        /// <summary>
        /// Returns a larger step the greater the distance, in bands of ten whose lower edge is
        /// exclusive: 45 gives 5, exactly 40 gives 4, 15 gives 2, and 10 or less gives 1.
        /// </summary>
        public static float GetMovingStepForward(float currentDistance) {
            if (currentDistance > 40f) return 5f;
            if (currentDistance > 30f) return 4f;
            if (currentDistance > 20f) return 3f;
            if (currentDistance > 10f) return 2f;
            return 1f;
        }

        /// <summary>
        /// Runs opposite to the forward step: the farther out, the smaller the step back. 45 gives
        /// 3, 35 gives 4, 25 gives 5, and 20 or below gives 6; there is no separate band under 10.
        /// </summary>
        public static float GetMovingStepBack(float currentDistance) {
            if (currentDistance > 40f) return 3f;
            if (currentDistance > 30f) return 4f;
            if (currentDistance > 20f) return 5f;
            return 6f;
        }

        /// <summary>
        /// Draws one template by weight, chooses the slots to randomize, and returns a new list of
        /// the template's length, so the template itself is never changed. Needs at least one
        /// candidate and a positive odds total; otherwise no template is selected.
        /// </summary>
        public List<int> GeneratePositionPattern() {
            // The first pass only totals the weights, so that the random draw covers exactly that
            // many outcomes.
            var oddsMax = 0;

            foreach (var positionPattern in this.positionPatterns) {
                oddsMax += positionPattern.odds;
            }

            // One Random serves the template draw, the slot picks and the replacement values
            // within this call; a new one is made on each call.
            var random = new Random();
            // rnd falls in 0 to oddsMax - 1, one value per unit of weight.
            var rnd = random.Next(oddsMax);
            var extractedPattern = default(List<int>);

            // The second pass reuses oddsMax as a running sum and stops at the first template
            // whose cumulative total exceeds rnd. With odds 1, 1, 2, 2 the total is 6: rnd 0 picks
            // the first, 1 the second, 2 or 3 the third, and 4 or 5 the fourth.
            oddsMax = 0;
            foreach (var positionPattern in this.positionPatterns) {
                oddsMax += positionPattern.odds;

                if (rnd < oddsMax) {
                    extractedPattern = positionPattern.positionPattern;
                    break;
                }
            }

            // Holds one chosen slot index per group. With the level 8 groups {1,2,3}, {4,5,6} and
            // {7,8,9}, it could hold 2, 4 and 9.
            var irregularPositions = new List<int>();

            // Each group contributes exactly one index, picked uniformly among its members.
            foreach (var irregularPatternOption in this.irregularPattern) {
                irregularPositions.Add(irregularPatternOption[random.Next(irregularPatternOption.Count)]);
            }

            var generatedPattern = new List<int>();

            // Copies the template slot by slot, swapping in random positions only at the chosen
            // indices.
            for (int i = 0; i < extractedPattern.Count; i++) {
                // Contains scans the short list of chosen indices for each slot; an index at or
                // beyond the template length is never reached and has no effect.
                if (irregularPositions.Contains(i)) {
                    // The first slot has no predecessor to avoid, so any of 1 to 9 is allowed.
                    if (i == 0) {
                        generatedPattern.Add(random.Next(1, 10));
                    }
                    else {
                        // Draws from 1 to 8 and shifts any value at or above the predecessor up by
                        // one. This gives a uniform pick over 1 to 9 that skips the predecessor.
                        // With predecessor 4: a draw of 3 stays 3, 4 becomes 5, and 8 becomes 9.
                        var newPosition = random.Next(1, 9);

                        // The predecessor compared is the template entry at i - 1, which matches
                        // the output there unless that slot was replaced as well.
                        if (extractedPattern[i - 1] <= newPosition) {
                            ++newPosition;
                        }

                        generatedPattern.Add(newPosition);
                    }
                }
                else {
                    // Slots that were not chosen keep the template's value.
                    generatedPattern.Add(extractedPattern[i]);
                }
            }

            // Same length as the chosen template, which is ten for every sequence in the table.
            return generatedPattern;
        }

        /// <summary>
        /// Returns a new configuration for levels 1 to 10. The template lists are shared, but the
        /// candidate and group lists are new on each call. Higher levels add templates, raise the
        /// weights of later ones, add slot groups and lower the starting distance.
        /// </summary>
        public static MinigameKnockDifficultyData GetFromDifficulty(int difficulty) {
            switch (difficulty) {
                // Level 1: templates 0 and 1 at equal weight, so each is drawn half the time, with
                // one randomized slot among 7, 8 and 9.
                case 1:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 45f
                    };
                // Level 2 adds template 2; all three have weight 1, a one-in-three chance each.
                case 2:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 40f
                    };
                // Level 3 doubles the weights of templates 2 and 3. Out of a total of 6, each of
                // those is drawn with chance 2/6, and templates 0 and 1 with 1/6.
                case 3:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[3]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 36f
                    };
                // Level 4 adds template 4 at weight 2, for a total of 6, so it comes up a third of
                // the time.
                case 4:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[4]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 32f
                    };
                // Level 5 adds template 5 at weight 2 (total 8) and a second randomized slot from
                // 4, 5 or 6.
                case 5:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[4]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[5]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {4, 5, 6},
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 28f
                    };
                // Level 6 adds template 6 at weight 3, for a total of 11, making it the most
                // likely at 3/11.
                case 6:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[4]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[5]
                            },
                            new PostionPatternData() {
                                odds = 3,
                                positionPattern = _positionPatterns[6]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {4, 5, 6},
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 24f
                    };
                // Level 7 adds template 7 at weight 3, for a total of 14, so templates 6 and 7
                // together take 6/14.
                case 7:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[4]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[5]
                            },
                            new PostionPatternData() {
                                odds = 3,
                                positionPattern = _positionPatterns[6]
                            },
                            new PostionPatternData() {
                                odds = 3,
                                positionPattern = _positionPatterns[7]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {4, 5, 6},
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 20f
                    };
                // Level 8 lowers templates 4 and 5 to weight 1 and adds template 8 at weight 3
                // (total 13). It randomizes three slots, one from each of 1-3, 4-6 and 7-9.
                case 8:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[4]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[5]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[6]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[7]
                            },
                            new PostionPatternData() {
                                odds = 3,
                                positionPattern = _positionPatterns[8]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {1, 2, 3},
                            new List<int>() {4, 5, 6},
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 16f
                    };
                // Level 9 uses all ten templates: eight at weight 1 and templates 8 and 9 at
                // weight 2, for a total of 12.
                case 9:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[4]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[5]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[6]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[7]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[8]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[9]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {1, 2, 3},
                            new List<int>() {4, 5, 6},
                            new List<int>() {7, 8, 9}
                        },
                        startingDistance = 13f
                    };
                // Level 10 keeps level 9's weights but randomizes four slots. Its first group
                // includes index 0, so the opening position can also be random.
                case 10:
                    return new MinigameKnockDifficultyData() {
                        positionPatterns = new List<PostionPatternData>() {
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[0]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[1]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[2]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[3]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[4]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[5]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[6]
                            },
                            new PostionPatternData() {
                                odds = 1,
                                positionPattern = _positionPatterns[7]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[8]
                            },
                            new PostionPatternData() {
                                odds = 2,
                                positionPattern = _positionPatterns[9]
                            }
                        },
                        irregularPattern = new List<List<int>>() {
                            new List<int>() {0, 1, 2},
                            new List<int>() {3, 4, 5},
                            new List<int>() {6, 7},
                            new List<int>() {8, 9}
                        },
                        startingDistance = 10f
                    };
            }

            // Any level outside 1 to 10 yields null, leaving the caller no configuration to call
            // GeneratePositionPattern on.
            return null;
        }

        /// <summary>
        /// Pairs one template sequence with its draw weight.
        /// </summary>
        public class PostionPatternData {
            /// <summary>
            /// When built by GetFromDifficulty, this refers to a list from the static table rather
            /// than a copy.
            /// </summary>
            public List<int> positionPattern;

            /// <summary>
            /// A relative weight, not a probability; it defaults to 1, so an entry left unset
            /// counts as one share.
            /// </summary>
            public int odds = 1;

            public PostionPatternData() {
            }
        }
    }
}
