/*
 * Controller template that extends IControllerTemplate with three axes: left pedal, right pedal
 * and slide.
 */
#pragma warning disable 108
using UnityEngine;

namespace Rewired {
	public interface IFlightPedalsTemplate : IControllerTemplate {
		IControllerTemplateAxis leftPedal { get; }
		IControllerTemplateAxis rightPedal { get; }
		IControllerTemplateAxis slide { get; }
	}
}
