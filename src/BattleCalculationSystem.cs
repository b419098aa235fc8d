/*
 * Holds one instance each of the damage, recovery, battle parameter, reference parameter and
 * condition calculators, created with the object, so callers reach every calculator through it.
 */
using UnityEngine;

public class BattleCalculationSystem
{
	public DamageCalculation damage_caluclation = new DamageCalculation();
	public RecoveryCalculation recovery_caluclation = new RecoveryCalculation();
	public BattleParameterCalculation parameter_caluclation = new BattleParameterCalculation();
	public ReferenceParamCalculation reference_parameter_aluclation = new ReferenceParamCalculation();
    public ConditionCalculation condition_calculation = new ConditionCalculation();
}
