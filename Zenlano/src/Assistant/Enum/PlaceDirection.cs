/*
 * Two place directions; Origen, Origin and PlaceStart are aliases with the same value as
 * DireccionOrigen (0).
 */
using System;
namespace Zenlano.Assistant.Enum
{
    public enum PlaceDirection
    {
        DireccionOrigen,
        DireccionDestino,
        Origen = DireccionOrigen,
        Origin = DireccionOrigen,
        PlaceStart = DireccionOrigen,
    }
}
