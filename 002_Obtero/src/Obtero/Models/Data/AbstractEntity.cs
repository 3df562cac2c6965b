/*
 * Empty serializable base class from which the data entities here derive.
 */
using System;

namespace Obtero.Models.Data {
    [Serializable]
    public abstract class AbstractEntity {
        public AbstractEntity() {
        }
    }
}
